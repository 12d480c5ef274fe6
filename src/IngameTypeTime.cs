using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class IngameTypeTime : MonoBehaviour {  //Script for time related gameplay

    public static IngameTypeTime Instance { get; private set; }

    [SerializeField] private TextMeshPro text_time;   //Time UI
    [SerializeField] private Animator anim;   //Time animation

    private int timeLeft;  // Time left
    /// <summary>
    /// Counted in whole seconds by Tick, not in frame time.
    /// </summary>
    private int timerHide;  //Time to hide time UI

    private bool isRunning;  //Is time is running or not
    private int result;   //Total seconds passed on this run

    private WaitForSeconds delay = new WaitForSeconds(1);

    void Awake(){
        Instance = this;
    }

    public int Result { get { return result;} }
    public int TimeLeft { get{ return timeLeft;} 
        set{ timeLeft = value; text_time.text = timeLeft.ToString();} 
        }

    public void BeginTimer(){ //Start time clock
        // The flag stops a second Tick coroutine, which would make the clock run twice as fast.
        if (!isRunning){  //If time is already running, then prevent it from running again
            isRunning = true;
            result = 0;
            StartCoroutine(Tick());  //Start running time
        }
    }
    public void ShowTimer(){   //Show time UI
        anim.enabled = true;
        timerHide = 0;   //Reset time UI timer
        anim.Play("show");  //Show time UI
    }
    public void HideTimer(){   //Hide time UI
        anim.enabled = true;
        anim.Play("off");     //Hide time UI
    }
    public void StopTimer(){    //Stop time clock
        anim.enabled = true;
        anim.Play("hide");    //Hide time UI
        isRunning = false;
        StopAllCoroutines();  //Stop running time
    }
    IEnumerator Tick(){   //Time clock
        yield return delay; //The first second passes before the first tick
        while (isRunning){

            result++;  //Increase total seconds passed

            // IsTaskDone keeps TaskUI.Done from firing more than once per run.
            if (GameInfo.IsTask && !GameInfo.IsTaskDone && result >= GameInfo.Task_goal){
                GameInfo.IsTaskDone = true;   //Task objective is completed
                TaskUI.Instance.Done();
            }

            timerHide++;
            // The display hides three ticks after the last reset unless a low-time branch below
            // resets it.
            if (timerHide > 2){ //Hide time UI timer
                anim.Play("hide");  //Hide time UI
            }

            timeLeft--;   //Subtract time left
            text_time.text = timeLeft.ToString();  //Update time UI

            if (timeLeft <= 0){   //If time has run out
                IngameFlow.Instance.PlayerBreakAction();  //Player break

                AudioManager.Instance.PlayGenericSound(0);
                StopTimer();   //Stop time clock
            }else if (timeLeft < 6){  //If time left is 5 second
                timerHide = 0;  //Show time UI forever
                CameraManager.Instance.ShowMessageTimer(timeLeft);  //Show message UI on camera screen
                AudioManager.Instance.PlayGenericSound(2);
            }else if(timeLeft < 16){  //If time left is below 16 second
                timerHide = 0;  //Show time UI forever
                ShowTimer();  //Show time UI
            }

            // The WaitForSeconds is cached and reused so each tick does not allocate.
            yield return delay; //Wait for 1 second
        }
    }
}
