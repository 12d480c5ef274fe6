/*
 * Routes each run phase to the handler for the current game type: 1 timer, 2 checkpoints, 3
 * crystals. Any other type returns early from every phase. The class keeps one integer snapshot of
 * progress at each checkpoint and writes it back on restart. In cup runs it also starts and stops
 * the Traps timer. Start sets difficulty on the Types child indexed by GameInfo.Type and then
 * prepares the type.
 */
using UnityEngine;

//Add to game scene
public class IngameType : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by GameInfo.Type, so the order of the Types children must match the type
    /// numbers, starting at index 0.
    /// </summary>
    private Types[] type;
    /// <summary>
    /// Holds time left for type 1, the checkpoint index for type 2 and the crystal count for type
    /// 3.
    /// </summary>
    private int saveInt;

    public static IngameType Instance { get; private set; }

    private void Awake()
    {
        Instance = this;

        type = GetComponentsInChildren<Types>();
    }

    //CUP
    private Traps cup_traps;
    private void Start()
    {
        // Looked up only for cup runs; Begin and Break use it only under the same IsCup check.
        if (GameInfo.IsCup)
        {
            cup_traps = GetComponentInChildren<Traps>();
        }

        //Function that sets the difficulty of the level
        type[GameInfo.Type].Difficult(GameInfo.Difficult);

        PrepareType();
    }

    public void PrepareType()
    {
        switch (GameInfo.Type)
        {
            //Timer
            case 1:
                IngameTypeTime.Instance.TimeLeft = intParse.ParseFast(Saving.getData(Saving.Static.typeValues, "timeType"));
                break;
            //Checkpoints
            case 2:
                IngameTypeCheck.Instance.Prepare();
                break;
            //Crystals
            case 3:
                IngameTypeCrystal.Instance.Prepare();
                break;
            default:
                // Unknown types return before the trap restore and SetCheckpoint, so saveInt keeps
                // its old value.
                return;
        }

        //Check if there is traps in the level
        if (GameInfo.IsCup)
        {
            Traps.Instance.Restore();
        }

        // Taking a snapshot here means a restart before any checkpoint returns to the prepared
        // starting values.
        SetCheckpoint();
    }

    public void Begin()
    {
        switch (GameInfo.Type)
        {
            case 1:
                IngameTypeTime.Instance.BeginTimer();
                break;
            case 2:
                IngameTypeCheck.Instance.Begin();
                break;
            case 3:
                IngameTypeCrystal.Instance.Begin();
                break;
            default:
                return;

        }

        if (GameInfo.IsCup)
        {
            cup_traps.BeginTimer();
        }
    }

    /**
	 * Stop all Type Functions 
	 */
    public void Break()
    {
        switch (GameInfo.Type)
        {
            case 1:
                IngameTypeTime.Instance.StopTimer();
                break;
            case 2:
                IngameTypeCheck.Instance.Break();
                break;
            case 3:
                IngameTypeCrystal.Instance.Break();
                break;
            default:
                return;
        }

        if (GameInfo.IsCup)
        {
            cup_traps.StopTimer();
        }
    }

    /**
	 * Save Type status
	 */
    public void SetCheckpoint()
    {
        switch (GameInfo.Type)
        {
            // At the start position the time left is saved as it is; past a checkpoint 5 seconds
            // are added, so 40 seconds left restores as 45.
            case 1:
                //add time for restart from checkpoint
                if (Saving.getData("startPos") == "0")
                {
                    saveInt = IngameTypeTime.Instance.TimeLeft;
                }
                else
                {
                    saveInt = IngameTypeTime.Instance.TimeLeft + 5;
                }
                break;
            case 2:
                saveInt = IngameTypeCheck.Instance.CurrentCheckpoint;
                break;
            case 3:
                saveInt = IngameTypeCrystal.Instance.CurrentCrystalCount;
                break;
            default:
                return;
        }
    }

    /**
	 * Update for last Checkpoint status
	 */
    public void UpdateToLastPoint()
    {
        switch (GameInfo.Type)
        {
            case 1:
                IngameTypeTime.Instance.TimeLeft = saveInt;
                break;
            case 2:
                IngameTypeCheck.Instance.CurrentCheckpoint = saveInt;
                break;
            case 3:
                IngameTypeCrystal.Instance.CurrentCrystalCount = saveInt;
                break;
            default:
                return;
        }
    }

    /**
     * Return IsTypeDone for results page based on type
     */
    public bool isTypeDone()
    {
        switch (GameInfo.Type)
        {
            case 1:
                // Reaching the finish always counts as done for the timer type; the timer is
                // stopped here.
                IngameTypeTime.Instance.StopTimer();
                return true;
            case 2:
                return IngameTypeCheck.Instance.FinishType();
            case 3:
                return IngameTypeCrystal.Instance.FinishType();
            default:
                // Types with no handler always count as done.
                return true;
        }
    }
}
