/*
 * Manages the three shop chests, with a cooldown timer only on the free chest. The free chest is
 * ready when the saved flag "freeCh" is "1". Opening it needs a time from TimeManager.OnlineTime,
 * which becomes the new start time and clears the flag. TimerFinished sets the flag again once the
 * stored start plus the "chfree" cooldown is reached. UpdateFreeChest redraws the chest, info
 * icon, action text and timer from that flag, while the rare and epic chests just open MenuChest
 * with ids 4 and 5.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuShopChests : MonoBehaviour {

    public static MenuShopChests Instance { get; private set; }

    private Button[] but_chests;
    private Animator[] anim_chests = new Animator[3];
    [SerializeField] private LangText text_action;
    [SerializeField] private TextMeshProUGUI text_time;
    private Timer timer;

    private ulong chestTime, startTime;
    private string tempString;

    private void Awake() {
        Instance = this;
        but_chests = GetComponentsInChildren<Button>();
        timer = GetComponentInChildren<Timer>();

        // Animators come from child buttons in hierarchy order: 0 free, 1 rare, 2 epic.
        for (int i = 0; i < but_chests.Length; i++) { anim_chests[i] = but_chests[i].GetComponent<Animator>(); }

        anim_chests[0].Play("free");
        anim_chests[0].SetBool("active", true);
        anim_chests[0].SetTrigger("Normal");

        anim_chests[1].Play("rare");
        anim_chests[1].SetBool("active", true);
        anim_chests[1].Play("waiting");
        anim_chests[1].SetTrigger("Normal");

        anim_chests[2].Play("epic");
        anim_chests[2].SetBool("active", true);
        anim_chests[2].Play("waiting");
        anim_chests[2].SetTrigger("Normal");
    }

    public void UpdateFreeChest() {

        if (Saving.getData("freeCh") == "1") {
            anim_chests[0].Play("done");
            IconInfo.Instance.ShopOn();
            text_action.TextLang = "Open";
            timer.HideTimer();
        } else {
            anim_chests[0].Play("running");
            IconInfo.Instance.ShopOff();
            text_action.Text = string.Empty;

            // An OfflineTime of 0 means there is no reference time, so the timer shows its offline
            // state instead of counting down.
            if (TimeManager.OfflineTime == 0) {
                timer.OfflineTimer();
            } else {
                startTime = ulong.Parse(Saving.getData(Saving.Player.chests, "free"));
                // Time left is start plus cooldown minus the current time, clamped at 0: start
                // 1000, chfree 3600 and current time 2000 give 2600.
                startTime += ulong.Parse(Saving.getData(Saving.Static.staticValues, "chfree"));

                if (startTime <= TimeManager.OfflineTime) {
                    chestTime = 0;
                } else {
                    chestTime = startTime - TimeManager.OfflineTime;
                }

                timer.SetTimer((int)chestTime);
                timer.StartTimer();
            }
        }
    }

    public void SelectChest(int _id) {
        switch (_id) {
            case 0: // free
                if (Saving.getData("freeCh") == "1") {
                    AudioManager.Instance.PlayUI(AudioManager.UI.Button);
                    // SetTimer returns false without an online time, so the chest stays ready and
                    // nothing opens.
                    if (SetTimer()) {

                        ChestsManager.ChestData data;
                        // The free chest opens at once as id 3, already finished and with no ad
                        // option.
                        data.id = 3;
                        data.startTime = 0;
                        data.type = ChestsManager.chestType.free;
                        data.adAvailable = false;
                        data.timeFinished = true;

                        MenuChestOpen.Instance.Show(data);
                        Menu.Instance.HideMenu();
                        UpdateFreeChest();
                    }
                } else {
                    AudioManager.Instance.PlayUI(1);
                    // While the timer is offline a tap retries, and a nonzero online time redraws
                    // the chest with a running timer.
                    if (timer.IsTimerOffline) {
                        if (TimeManager.OnlineTime() != 0) {
                            UpdateFreeChest();
                        }
                    } else {
                        IconInfo.Instance.ShowInfoFreeChest();
                    }
                }
            break;
            case 1: // rare
                AudioManager.Instance.PlayUI(AudioManager.UI.Button);
                MenuChest.Instance.Show(4);
            break;
            case 2: // epic
                AudioManager.Instance.PlayUI(AudioManager.UI.Button);
                MenuChest.Instance.Show(5);
            break;
        }
    }

    /// <summary>
    /// Starts a new cooldown by storing the online time as the start and marking the chest not
    /// ready.
    /// </summary>
    private bool SetTimer() { // true - time is online
        ulong onlineTime = TimeManager.OnlineTime();
        if (onlineTime == 0) {
            // no internet
            timer.OfflineTimer();
            return false;
        } else {
            Saving.setData("freeCh", "0");
            Saving.setData(Saving.Player.chests, "free", onlineTime.ToString());
            return true;
        }
    }

    public void TimerFinished() {
        ulong onlineTime = TimeManager.OnlineTime();
        if (onlineTime == 0) {
            timer.OfflineTimer();
        } else {
            startTime = ulong.Parse(Saving.getData(Saving.Player.chests, "free"));
            startTime += ulong.Parse(Saving.getData(Saving.Static.staticValues, "chfree"));
            // Marks the chest ready only if the cooldown has passed; it is redrawn either way,
            // which restarts the timer when time remains.
            if (startTime <= TimeManager.OfflineTime) {
                Saving.setData("freeCh", "1");
            }
            UpdateFreeChest();
        }
    }

    public void StopTimer() {
        timer.StopTimer();
    }

}
