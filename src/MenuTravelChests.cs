/*
 * Presents the chest slots and their timers. UpdateChest reads a slot from ChestsManager and sets
 * its animation, action label and timer for one of four states: waiting to be unlocked, running,
 * finished, or empty. SelectChest handles a tap in those same states by starting a timer, opening
 * a finished chest, or showing chest details. AddNewChest puts a randomly typed chest into a free
 * slot, and TimerFinished marks a slot done and redraws it. Buttons, Timer children and the
 * serialized text arrays are all indexed by the same slot id, so their order must match.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuTravelChests : MonoBehaviour
{
    private Button[] but_chests;
    /// <summary>
    /// Sized for three slots. Awake fills one entry per child Button, so more than three buttons
    /// would overflow.
    /// </summary>
    private Animator[] anim_chests = new Animator[3];
    [SerializeField] private LangText[] text_action;
    [SerializeField] private TextMeshProUGUI[] text_time;
    [SerializeField] private Animator anim_winDesc;
    private Timer[] timers;
    private ChestsManager.ChestData tempChest;
    private ulong chestTime;

    public static MenuTravelChests Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
        but_chests = GetComponentsInChildren<Button>();
        timers = GetComponentsInChildren<Timer>();

        for (int i = 0; i < but_chests.Length; i++)
        {
            anim_chests[i] = but_chests[i].GetComponent<Animator>();
        }
    }

    public void UpdateChests()
    {
        for (int i = 0; i < but_chests.Length; i++)
        {
            UpdateChest(i);
        }
    }

    public void UpdateChest(int id)
    {
        if (ChestsManager.ChestAvailable(id))
        {
            tempChest = ChestsManager.GetChest(id);

            anim_chests[id].Play(tempChest.type.ToString());
            anim_chests[id].SetBool("active", true);

            if (tempChest.startTime == 0)
            {
                anim_chests[id].Play("waiting");
                text_action[id].TextLang = "Unlock";
                // Before a chest starts, its timer shows the full duration, read from static
                // values under "ch" plus the type name.
                timers[id].SetTimer(intParse.ParseFast(Saving.getData(Saving.Static.staticValues, "ch" + tempChest.type)));
                anim_chests[id].SetTrigger("new");
            }
            else
            {
                anim_chests[id].Play("running");
                anim_chests[id].SetTrigger("Normal");
                if (tempChest.timeFinished)
                {
                    anim_chests[id].Play("done");
                    text_action[id].TextLang = "Open";
                    timers[id].HideTimer();
                }
                else
                {
                    if(tempChest.adAvailable)
                    {
                        text_action[id].TextLang = "OpenFree";
                    }
                    else
                    {
                        text_action[id].TextLang = "OpenNow";
                    }
                    // When OfflineTime is zero, the timer shows its offline state instead of a
                    // countdown.
                    if(TimeManager.OfflineTime == 0)
                    {
                        timers[id].OfflineTimer();
                    }
                    else
                    {
                        // Remaining time is start + duration - OfflineTime, clamped at zero. For
                        // example, start 1000, duration 600 and current 1300 give 300, while
                        // current 1700 gives 0.
                        chestTime = tempChest.startTime + ulong.Parse(Saving.getData(Saving.Static.staticValues, "ch" + tempChest.type));

                        if (chestTime <= TimeManager.OfflineTime)
                        {
                            chestTime = 0;
                        }
                        else
                        {
                            chestTime = chestTime - TimeManager.OfflineTime;
                        }

                        timers[id].SetTimer((int)chestTime);
                        timers[id].StartTimer();
                    }
                }
            }
        }
        else
        {
            anim_chests[id].Play("empty");
            anim_chests[id].Play("no");
            timers[id].HideTimer();
            anim_chests[id].SetBool("active", false);
            anim_chests[id].SetTrigger("Normal");
        }
    }

    public void SelectChest(int _id)
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        if (ChestsManager.ChestAvailable(_id))
        {
            tempChest = ChestsManager.GetChest(_id);
            if (tempChest.startTime == 0)
            {
                // If ChestsManager reports a running chest, this chest is not started and its
                // details panel opens instead.
                if(ChestsManager.ChestRunning())
                {
                    MenuChest.Instance.Show(_id);
                    return;
                }
                else if (ChestsManager.SetTimer(_id))
                {
                    UpdateChest(_id);
                }
                else
                {
                    // If SetTimer fails, the slot falls back to its offline timer.
                    timers[_id].OfflineTimer();
                }
            }
            else if (tempChest.timeFinished)
            {
                Menu.Instance.HideMenu();
                MenuChestOpen.Instance.Show(tempChest);
            }
            else
            {
                // A timer still in offline mode is rebuilt once an online time is available,
                // before the details panel opens.
                if(timers[_id].IsTimerOffline && TimeManager.OnlineTime() > 0)
                {
                    UpdateChest(_id);
                }
                MenuChest.Instance.Show(_id);
            }
        }
        else
        {
            anim_winDesc.Play("show");
        }
    }

    public void TimerFinished(int id)
    {
        ChestsManager.FinishTimer(id);
        UpdateChest(id);
    }

    public void AddNewChest()
    {
        // A returned id of 9 means there is no free slot, so no chest is added.
        int validId = ChestsManager.AvailableChestID();
        if (validId != 9)
        {
            ChestsManager.ChestData chest = new ChestsManager.ChestData();

            chest.id = validId;
            chest.startTime = 0;

            chest.type = ChestsManager.chestType.common;
            // There are two separate rolls. Epic comes up 10% of the time; otherwise rare comes up
            // on 30% of the remaining 90%. That gives about 10% epic, 27% rare and 63% common, and
            // half of the common chests also get the ad option.
            if (Random.Range(0, 100) < 10)
            {
                chest.type = ChestsManager.chestType.epic;
            }
            else if (Random.Range(0, 100) < 30)
            {
                chest.type = ChestsManager.chestType.rare;
            }

            chest.adAvailable = false;
            if (chest.type == ChestsManager.chestType.common && Random.Range(0, 100) < 50)
            {
                chest.adAvailable = true;
            }

            chest.timeFinished = false;
            ChestsManager.AddChest(chest);
        }
    }

    public void StopTimers()
    {
        for (int i = 0; i < timers.Length; i++)
        {
            timers[i].StopTimer();
        }
    }
}
