/*
 * Builds and animates the end-of-run results screen. Show opens either a chest or the panel, then
 * PrepareResults resets the counters, fills the level or cup labels, rewrites the saved cup or
 * level stats, credits gifts and the life bonus, and sets the per-tick step sizes. FixedUpdate
 * then counts the collected, life-bonus and total figures up to their targets, and also the
 * doubled figure when a 2x target is set. It turns itself off once all three done flags are set.
 * The static result flag is read by PrepareResults and FixedUpdate, so SetResult has to run before
 * Show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameResults : MonoBehaviour
{
    public static GameResults Instance { get; private set; }

    [SerializeField] TextMeshProUGUI level_name;

    [SerializeField] TextMeshProUGUI gifts_collected;
    int gifts_collected_value;

    [SerializeField] TextMeshProUGUI gifts_lives_bonus;
    int gifts_lives_bonus_value;
    int gifts_lives_bonus_max;

    [SerializeField] TextMeshProUGUI gifts_total;
    int gifts_total_value;
    int gifts_total_max;

    [SerializeField] TextMeshProUGUI gifts_total_2x;
    int gifts_total_2x_value;
    int gifts_total_2x_max;

    [SerializeField] GameObject but_2x;

    [SerializeField] Animator doubleGifts;

    [SerializeField] TextMeshProUGUI text_result;
    [SerializeField] TextMeshProUGUI text_status;
    [SerializeField] Animator anim_newRecord;

    [SerializeField] Animator difficulty;
    [SerializeField] TextMeshProUGUI text_difficulty;

    [SerializeField] TextMeshProUGUI text_total;

    [SerializeField] Image game_type;

    [SerializeField] GameObject but_continue;
    [SerializeField] GameObject but_toMenu;
    [SerializeField] GameObject but_restart;

    [SerializeField] TMP_ColorGradient[] colorGradients;

    /// <summary>
    /// Chooses the win or fail branch in PrepareResults, and gates the life-bonus counter in
    /// FixedUpdate.
    /// </summary>
    public static bool result;

    /// <summary>
    /// Per-tick steps from PrepareUpdateValue: one twentieth of each gap, at least 1.
    /// </summary>
    int updValue_col;
    int updValue_liv;
    int updValue_tot;
    /// <summary>
    /// While a flag is false, FixedUpdate keeps advancing that counter; DoubleGifts clears
    /// isDoneTot to start the total animation again.
    /// </summary>
    bool isDoneCol;
    bool isDoneLiv;
    bool isDoneTot;

    bool isBest;
    bool show2x;
    
    string tempString;
    string cupInfo;
    /// <summary>
    /// Rebuilt cup record: first flag character, "0", task-state digit, task id, then
    /// ",best,total".
    /// </summary>
    string cupStatSave;
    string cupNum;
    int best_res;
    int total_res;

    int index1;
    int index2;
    int tempInt;

    private void Awake()   {
        Instance = this;
    }
    /// <summary>
    /// Keeps the flag in memory and also writes it to the save as "1" or "0".
    /// </summary>
    public static void SetResult(bool value)   {
        result = value;
        if (value)
            Saving.setData("result", "1");
        else Saving.setData("result", "0");
    }
    /// <summary>
    /// Only ShowUI enables this component, so in the chest branch neither the panel nor the
    /// counters start here. PrepareResults runs in both branches, and saveData afterwards persists
    /// everything it wrote.
    /// </summary>
    public void Show()   {
        ControlManager.Instance.EventSystem(true);
        CoinsManager.UpdateGiftsUI(CoinsManager.giftsID.ingameResults);
        
        if (GameInfo.IsCup && GameInfo.IsTaskDone)
        {
            MenuChestOpen.Instance.Show(ChestsManager.GetChest(6));
        }
        else ShowUI();

        PrepareResults();
        Saving.saveData();
        System.GC.Collect();
    }
    public void ShowUI() {
        this.enabled = true;
        UIManager.ShowUI(UIManager.id.inGameResults);

        // Clears the doubled figure so that nothing shows until FixedUpdate reaches the 2x stage.
        gifts_total_2x.text = string.Empty;
    }
    /// <summary>
    /// Only shows the panel again; no values are recomputed and the counter animation is not
    /// re-enabled.
    /// </summary>
    public void ShowFromRestart() {
        UIManager.ShowUI(UIManager.id.inGameResults);
    }
    /// <summary>
    /// Sets the doubled target from the total already reached and resumes FixedUpdate. For example,
    /// a total of 50 gives a target of 100, and the 2x counter climbs from 0 by updValue_tot (50/20
    /// = 2).
    /// </summary>
    public void DoubleGifts()   {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        but_2x.SetActive(false);

        gifts_total_2x_max = gifts_total_max * 2;
        CoinsManager.DoubleGifts();
        isDoneTot = false;

        this.enabled = true;
        Saving.saveData();
    }
    public void Restart()   {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        Saving.setData("rest", "1");
        UIManager.HideUI(UIManager.id.inGameResults);
        IngameFlow.Instance.Restart();
    }
    /// <summary>
    /// Zeroes every counter, target and flag, and rewinds the doubled-gifts animator to "stay", so
    /// a new run starts its animation from 0.
    /// </summary>
    public void ResetResults()   {
        doubleGifts.Play("stay", -1, 0);
        gifts_total_2x.text = string.Empty;
        
        gifts_collected.text = "0";
        gifts_collected_value = 0;
        
        gifts_lives_bonus.text = "0";
        gifts_lives_bonus_value = 0;
        gifts_lives_bonus_max = 0;

        gifts_total.text = "<sprite=0> 0";
        gifts_total_value = 0;
        
        gifts_total_2x_value = 0;
        gifts_total_2x_max = 0;

        isDoneCol = false;
        isDoneLiv = false;
        isDoneTot = false;
        show2x = false;
    }
    public void Continue()   {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        UIManager.HideUI(UIManager.id.inGameResults);
        MusicManager.Instance.ChangeMusic(0);

        AdsManager.Instance.StartSimpleAD();
    }
    void PrepareResults()   {
        ResetResults();
        
        // Training runs show no difficulty or total and set the intro progress value to "2".
        if (ScenesManager.CurrentSceneName == "lvl_training")       {
            level_name.text = Localization.GetString("training");

            difficulty.Play("hide");
            text_difficulty.enabled = false;
            text_total.text = string.Empty;

            text_status.text = Localization.GetString("status");
            
            Saving.setData(Saving.Player.info, "intro", "2");
        } else
        if (GameInfo.IsCup) {
            // The last two characters of the saved "cup" value form the cup number used as the
            // stats key; its first character is parsed later for the leaderboard IDs.
            tempString = Saving.getData("cup");
            cupNum = tempString.Substring(tempString.Length - 2);
            level_name.text = Localization.GetString("Cup") + " " + cupNum;
            text_difficulty.enabled = true;
            difficulty.Play("hide");

            text_status.text = Localization.GetString("BestRes");
            text_difficulty.text = Localization.GetString("TotalRes");
            
            // The record is "flags,best,total". The search starts at index 2, so the first two
            // characters must hold no comma. With "1012,40,300", index1 is 5 and index2 is 7,
            // which gives best 40; index2 then becomes 8, which gives total 300.
            cupInfo = Saving.getData(Saving.Player.cupStat, cupNum);
            index1 = cupInfo.IndexOf(',', 2) + 1;
            index2 = cupInfo.IndexOf(',', index1);
            best_res = intParse.ParseFast(cupInfo.Substring(index1, index2 - index1));
            index2++;
            total_res = intParse.ParseFast(cupInfo.Substring(index2, cupInfo.Length - index2));
                        
            // Each game type compares its own mode's Result with the stored best, and always adds
            // that Result to the running total. Any other type leaves best and total as loaded.
            switch (GameInfo.Type) {
                case 1:
                    if (IngameTypeTime.Instance.Result > best_res) {
                        best_res = IngameTypeTime.Instance.Result;
                        anim_newRecord.Play("show");
                        isBest = true;
                    }
                    else {
                        anim_newRecord.Play("stay");
                        isBest = false;
                    }

                    total_res += IngameTypeTime.Instance.Result;
                    break;
                case 2:
                    if (IngameTypeCheck.Instance.Result > best_res) {
                        best_res = IngameTypeCheck.Instance.Result;
                        anim_newRecord.Play("show");
                        isBest = true;
                    }
                    else {
                        anim_newRecord.Play("stay");
                        isBest = false;
                    }

                    total_res += IngameTypeCheck.Instance.Result;
                    break;
                case 3:
                    if (IngameTypeCrystal.Instance.Result > best_res) {
                        best_res = IngameTypeCrystal.Instance.Result;
                        anim_newRecord.Play("show");
                        isBest = true;
                    }
                    else {
                        anim_newRecord.Play("stay");
                        isBest = false;
                    }

                    total_res += IngameTypeCrystal.Instance.Result;
                    break;
                default:
                    break;
            }

            text_result.text = best_res.ToString();
            text_total.text = total_res.ToString();
            
            // A new record writes "0" as the first flag; otherwise the old first character is
            // kept.
            if (isBest) {
                cupStatSave = "00";
            } else {
                cupStatSave = cupInfo.Substring(0, 1) + "0";
            }

            // A task that is set but not yet done is stored as "2"; any other state is stored as
            // "1".
            if (GameInfo.IsTask && !GameInfo.IsTaskDone) {
                cupStatSave += "2";
            } else cupStatSave += "1";

            // A completed task moves the stored task id on by one, so the next run gets the
            // following task.
            if (GameInfo.IsTaskDone) {
                cupStatSave += (GameInfo.TaskID + 1).ToString();
            } else cupStatSave += GameInfo.TaskID.ToString();

            cupStatSave += "," + best_res.ToString() + "," + total_res.ToString();
            Saving.setData(Saving.Player.cupStat, cupNum, cupStatSave);
            // The run's task follows the save again, so a restart from a checkpoint cannot win it
            // twice.
            GameInfo.UpdateInfo();


            // The best score is sent on a new record, or when the old first flag was "0". The
            // total score is always sent for cup runs.
            if (isBest || cupInfo.Substring(0, 1) == "0") {
                ServiceManager.Instance.ReportLeaderbordScores(
                    IDsManager.GetBestScoreID(intParse.ParseFast(tempString.Substring(0, 1)), GameInfo.Type),
                    best_res.ToString(), cupNum, 0);
            }

            ServiceManager.Instance.ReportLeaderbordScores(
                IDsManager.GetTotalScoreID(intParse.ParseFast(tempString.Substring(0, 1)), GameInfo.Type),
                total_res.ToString(), cupNum, 1);

        } else   {                          
            // Regular levels show the difficulty animation named after the difficulty number, and
            // no running total.
            level_name.text = Localization.GetString("Level") + " " + 
                NumberFormat.GetDouble(GameInfo.Lvl);
            
            anim_newRecord.Play("stay");
            text_difficulty.enabled = true;
            difficulty.Play(GameInfo.Difficult.ToString());
            text_total.text = string.Empty;

            text_status.text = Localization.GetString("status");
            text_difficulty.text = Localization.GetString("difficulty");
        }

        // The gifts collected in this run are credited in every branch.
        CoinsManager.AddGifts(CoinsManager.gifts_ingame);
                
        // Cup runs never add a life bonus, so gifts_lives_bonus_max stays 0.
        if (GameInfo.IsCup) {
            text_status.colorGradientPreset = colorGradients[2];
            but_continue.SetActive(false);
            but_toMenu.SetActive(true);
            but_restart.SetActive(true);
        } else if (result) {
            // Bonus is remaining lives × the per-life price stored under "liveBon". For example, 3
            // lives at 10 give 30, which is credited and also saved as "bonus".
            LivesManager.UpdateLives();
            gifts_lives_bonus_max = LivesManager.lives *
                intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "liveBon"));
            CoinsManager.AddGifts(gifts_lives_bonus_max);
            Saving.setData("bonus", gifts_lives_bonus_max.ToString());

            text_result.text = Localization.GetString("completed");
            text_result.colorGradientPreset = colorGradients[1];
            but_continue.SetActive(true);
            but_toMenu.SetActive(false);
            but_restart.SetActive(false);
            
            MenuTravelChests.Instance.AddNewChest();

            // The level stat string holds one digit per level at index Lvl−1, and the digit minus
            // one is the best difficulty cleared. With Lvl 3 and "210", the digit '0' gives −1.
            // Difficulty 0 is higher, so the digit becomes "1" ("211") and one star is added.
            if(ScenesManager.CurrentSceneName != "lvl_training") {
                var local_stat = Saving.getData(Saving.Player.lvlStat, "data");
                GameInfo.UpdateInfo();
                var temp = intParse.ParseFast(local_stat.Substring(GameInfo.Lvl - 1, 1)) - 1;
               
                if(GameInfo.Difficult > temp) {
                    local_stat = local_stat.Remove(GameInfo.Lvl - 1, 1).Insert(GameInfo.Lvl - 1, (GameInfo.Difficult + 1).ToString());
                    Saving.setData(Saving.Player.lvlStat, "data", local_stat);

                    tempInt = intParse.ParseFast(Saving.getData(Saving.Player.player, "stars")) + 1;
                    Saving.setData(Saving.Player.player, "stars", tempInt.ToString());
                    PostGameProgress();
                }
            }
        } else {
            text_result.text = Localization.GetString("failed");
            text_result.colorGradientPreset = colorGradients[0];
            but_continue.SetActive(false);
            but_toMenu.SetActive(true);
            but_restart.SetActive(true);
        }
        // Both target and steps are set only after every bonus is final. On a failed or cup run
        // the total equals the collected gifts.
        gifts_total_max = CoinsManager.gifts_ingame + gifts_lives_bonus_max;

        // A saved "2x" flag doubles the reward automatically. Otherwise the button is offered only
        // when there is something to double.
        if(Saving.getData(Saving.Player.info, "2x") == "1") {
            but_2x.SetActive(false);
            gifts_total_2x_max = gifts_total_max * 2;
            CoinsManager.DoubleGifts();
        } else {
            if(gifts_total_max == 0) {
                but_2x.SetActive(false);
            } else but_2x.SetActive(true);
        }       
        
        game_type.sprite = GameInfo.Instance.GetSprGameType();

        // Each counter starts from 0 after ResetResults, so each step is one twentieth of its
        // target.
        PrepareUpdateValue(ref updValue_col, CoinsManager.gifts_ingame - gifts_collected_value);
        PrepareUpdateValue(ref updValue_liv, gifts_lives_bonus_max - gifts_lives_bonus_value);
        PrepareUpdateValue(ref updValue_tot, gifts_total_max - gifts_total_value);
    }
    /// <summary>
    /// Reads tempInt, which PrepareResults has just set to the new star count, so it is only valid
    /// straight after that update. The star count is always logged, and milestone events fire only
    /// at the listed counts.
    /// </summary>
    void PostGameProgress() {
        ServiceManager.Instance.FirebaseLogEvent("gameProgress", "stars", tempInt);

        switch (tempInt) {
            case 1:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 3:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 5:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 10:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 25:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;            
            case 50:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 75:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 100:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 125:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
            case 150:
                ServiceManager.Instance.FirebaseLogEvent("starsDone_" + tempInt.ToString());
                break;
        }
    }

    /// <summary>
    /// Each tick adds the step and clamps any overshoot to the target. With a target of 45 and a
    /// step of 2, the counter goes 0, 2 … 44, then 46, which is clamped to 45. When the total is
    /// reached and a 2x target exists, the first pass plays "show" and drops the sprite tag from
    /// the total. The doubled counter then climbs with the same step.
    /// </summary>
    private void FixedUpdate()   {
        if(!isDoneCol) {
            gifts_collected_value += updValue_col;
            if (gifts_collected_value < CoinsManager.gifts_ingame) {
                gifts_collected.text = gifts_collected_value.ToString();
            } else {
                gifts_collected_value = CoinsManager.gifts_ingame;
                gifts_collected.text = gifts_collected_value.ToString();
                isDoneCol = true;
            }
        }
        if (!isDoneLiv && result) {
            gifts_lives_bonus_value += updValue_liv;
            if (gifts_lives_bonus_value < gifts_lives_bonus_max) {
                gifts_lives_bonus.text = gifts_lives_bonus_value.ToString();
            } else {
                gifts_lives_bonus_value = gifts_lives_bonus_max;
                gifts_lives_bonus.text = gifts_lives_bonus_value.ToString();
                isDoneLiv = true;
            }
        }
        if (!isDoneTot) {
            gifts_total_value += updValue_tot;
            if (gifts_total_value < gifts_total_max) {
                gifts_total.text = "<sprite=0> " + gifts_total_value.ToString();
            } else {
                gifts_total_value = gifts_total_max;
                gifts_total.text = "<sprite=0> " + gifts_total_value.ToString();

                if(gifts_total_2x_max != 0)   {
                    if(!show2x)   {
                        doubleGifts.Play("show", -1, 0);
                        show2x = true;
                        gifts_total.text = gifts_total_value.ToString();
                    }

                    gifts_total_2x_value += updValue_tot;
                    if (gifts_total_2x_value < gifts_total_2x_max) {
                        gifts_total_2x.text = "<sprite=0> " + gifts_total_2x_value.ToString();
                    } else {
                        gifts_total_2x_value = gifts_total_2x_max;
                        gifts_total_2x.text = "<sprite=0> " + gifts_total_2x_value.ToString();
                        isDoneTot = true;
                    }
                } else {
                    isDoneTot = true;
                }
            }
        }
        if (isDoneCol && isDoneLiv && isDoneTot) {
            this.enabled = false;
        }
    }

    /// <summary>
    /// Gaps of 20 or less, including zero or negative ones, step by 1. Larger gaps use integer
    /// division, so 45 steps by 2 and takes 23 ticks.
    /// </summary>
    void PrepareUpdateValue(ref int update_value, int difference_value)   {
        update_value = difference_value;

        if(update_value <= 20)   {
            update_value = 1;
        }   else   {
            update_value = update_value / 20;
        }
    }
}
