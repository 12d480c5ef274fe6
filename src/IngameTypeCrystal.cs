using UnityEngine;

public class IngameTypeCrystal : MonoBehaviour {   //Will count broken crystals for this room

    public static IngameTypeCrystal Instance { get; private set;}

    private ItemCrystal[] crystals;
    private int currentCrystalCount = 0;  //Determine how much crystals left
    private int result = 0; //Identify total crystals broken
    private bool isDone;

    void Awake(){
        Instance = this;
        crystals = GetComponentsInChildren<ItemCrystal>(); //Identify all crystals on this room
    }
    public int Result { get { return result;} }
    public int CurrentCrystalCount { get{ return currentCrystalCount;} set{currentCrystalCount = value;} }

    public void Prepare(){
        //Determine how much percent of crystals should be broken on this room compared to total crystal spawned in this room
        //For example there are 50 crystals on this room and we want to bring 25%, then we get 12,5 crystals required
        currentCrystalCount = crystals.Length * intParse.ParseFast(Saving.getData(Saving.Static.typeValues, "crysWin" + GameInfo.Difficult.ToString()))/100;
    }

    /// <summary>
    /// Prepare must run before Begin, since Begin reads currentCrystalCount to choose the finish
    /// state and the UI icon.
    /// </summary>
    public void Begin(){
        // Cup mode only counts broken crystals up from zero; it never touches isDone or the finish
        // gate.
        if (GameInfo.IsCup){   //If cup gamemode is active
            result = 0;
        }else{      //If normal/travel gamemode is active
            IngameTypeCrystalUI.Instance.Prepare();

            if (currentCrystalCount > 0){   //Check if this level breaking crystal objective is completed or not
                isDone = false;
                Finish.Activate(false);
            }else{
                isDone = true;
                Finish.Activate(true);
            }
        }
    }
    public void ShowUI () {  //Display crystal icon and its value
        IngameTypeCrystalUI.Instance.ShowResult();
    }
    public void Break () {    //Hide results
        IngameTypeCrystalUI.Instance.HideResult();
    }
    public bool FinishType(){ //Check if crystal objective is completed or not
        if (currentCrystalCount <= 0){
            return true;
        }else{
            IngameTypeCrystalUI.Instance.HideResult();
            return false;
        }
    }
    public void BreakCrystal(){   //Do this when crystal is broken
        if (GameInfo.IsCup){     //If cup gamemode is active
            result++;
            IngameTypeCrystalUI.Instance.ShowResult();

            // IsTaskDone guards the task so TaskUI.Done fires once even as result keeps rising
            // past the goal.
            if (GameInfo.IsTask && !GameInfo.IsTaskDone && result >= GameInfo.Task_goal){ //Check if task goal completed or not
                GameInfo.IsTaskDone = true;
                TaskUI.Instance.Done();
            }
            
        }else{   //If normal/travel gamemode is active
            // The count keeps dropping below zero on extra breaks; checks use <= 0 so the goal
            // stays met.
            currentCrystalCount--;
            IngameTypeCrystalUI.Instance.ShowResult();

            // isDone stops the sound and Finish.Activate from repeating on every break after the
            // goal is reached.
            if (currentCrystalCount <= 0 && !isDone){  //Check if crystal objective is completed or not
                isDone = true;
                AudioManager.Instance.PlayGenericSound(1); //Play sound
                Finish.Activate(true);
            }
        }
    }
}
