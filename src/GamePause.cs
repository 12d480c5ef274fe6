/*
 * Runs the pause panel and the sound, music and quality settings. Show freezes time, fills the
 * panel from GameInfo and the current mode's result, and swaps touch input for the UI event
 * system. Resume, ToMenu and Restart undo the freeze or hand off to IngameFlow. Settings are
 * stored as "0", "1" or "2" strings in Saving. Each Change method rewrites the string, then
 * mirrors it onto both the ingame and menu checkbox sets, so the two panels show the same state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GamePause : MonoBehaviour
{
    // singleton
    public static GamePause Instance { get; private set; }

    // game panel
    [SerializeField]
    private CheckboxQuality checkboxQualityIngame;
    [SerializeField]
    private CheckboxToggle checkboxSoundIngame, checkboxMusicIngame;
    // menu panel
    [SerializeField]
    private CheckboxQuality checkboxQualityMenu;
    [SerializeField]
    private CheckboxToggle checkboxSoundMenu, checkboxMusicMenu;

    // for info
    [SerializeField]
    private GameObject obj_cupData, obj_lvlData, obj_taskData;
    [SerializeField]
    private TextMeshProUGUI text_currentRec, text_bestRec, text_totalRec, text_task;
    [SerializeField]
    private TextMeshProUGUI text_lvl;
    [SerializeField]
    private Image img_lvl, img_type;
    [SerializeField]
    private Animator anim_diff, anim_qualChangeIngame, anim_qualChangeMenu;

    /// <summary>
    /// Scratch values reused between calls; int_curRes keeps the last result read.
    /// </summary>
    private int tempInt, int_curRes;
    private string tempStr;


    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Fills the static parts of the panel. Cup runs show records and, for tasks, the goal. Level
    /// runs show difficulty, type, screen and level number.
    /// </summary>
    public void PrepareData()
    {
        if (GameInfo.IsCup)
        {
            obj_cupData.SetActive(true);
            obj_lvlData.SetActive(false);

            if (GameInfo.IsTask)
            {
                obj_taskData.SetActive(true);
                // The localized task template receives Task_goal as its only format argument.
                text_task.text = string.Format(Localization.GetString("cupTsk" + GameInfo.Type), GameInfo.Task_goal.ToString());
            }
            else
            {
                obj_taskData.SetActive(false);
            }

            text_bestRec.text = NumberFormat.GetDouble(GameInfo.Best_rec);
            text_totalRec.text = NumberFormat.GetDouble(GameInfo.Total_rec);
        }
        else
        {
            obj_cupData.SetActive(false);
            obj_lvlData.SetActive(true);
            obj_taskData.SetActive(false);

            // Plays the animator state named after the difficulty number, for example "2".
            anim_diff.Play(GameInfo.Difficult.ToString());
            img_type.sprite = GameInfo.Instance.GetSprGameType();
            img_lvl.sprite = GameInfo.Instance.GetSprLvlScreen(GameInfo.LvlNo);

            // lvl
            if (GameInfo.Lvl == 0)
            {
                text_lvl.text = Localization.GetString("training");
            }
            else
            {
                text_lvl.text = Localization.GetString("Level") + " " + NumberFormat.GetDouble(GameInfo.Lvl);
            }
        }
    }

    /// <summary>
    /// Applies the saved quality, sound and music settings at load (and at a cloud reload) and syncs
    /// both the ingame and menu checkboxes.
    /// </summary>
    public void Start()
    {
        UpdateQuality();

        // Only "1" turns sound on, and the checkboxes take the inverse flag: false when sound is
        // on.
        if (Saving.getData(Saving.Player.settings, "snd") == "1")
        {
            AudioManager.Instance.setSound(true);
            if (PlayerFlow.Instance != null) PlayerFlow.Instance.setSound(true);
            checkboxSoundIngame.changeToggle(false);
            checkboxSoundMenu.changeToggle(false);
        }
        else
        {
            AudioManager.Instance.setSound(false);
            if (PlayerFlow.Instance != null) PlayerFlow.Instance.setSound(false);
            checkboxSoundIngame.changeToggle(true);
            checkboxSoundMenu.changeToggle(true);
        }

        if (Saving.getData(Saving.Player.settings, "msc") == "1")
        {
            MusicManager.Instance.setMusic(true);
            checkboxMusicIngame.changeToggle(false);
            checkboxMusicMenu.changeToggle(false);
        }
        else
        {
            MusicManager.Instance.setMusic(false);
            checkboxMusicIngame.changeToggle(true);
            checkboxMusicMenu.changeToggle(true);
        }
    }

    public void UpdateQuality()
    {

        // Only OpenGLES3 and Metal devices use the saved quality; any other device gets the lowest
        // setting with shader LOD 201.
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3 ||
            SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Metal)
        {
            tempStr = Saving.getData(Saving.Player.settings, "qlty");
            // "2" enables sleek render and draw distance at LOD 301. "1" keeps only draw distance
            // at LOD 301. Any other value turns both off at LOD 251.
            if (tempStr == "2")
            {
                CameraManager.Instance.setSleekRender(true);
                CameraManager.Instance.setDrawDistance(true);
                Shader.globalMaximumLOD = 301;
                // Both checkbox sets get the same level, so the ingame and menu panels match.
                checkboxQualityIngame.changeQuality(2);
                checkboxQualityMenu.changeQuality(2);
            }
            else if (tempStr == "1")
            {
                CameraManager.Instance.setSleekRender(false);
                CameraManager.Instance.setDrawDistance(true);
                Shader.globalMaximumLOD = 301;
                checkboxQualityIngame.changeQuality(1);
                checkboxQualityMenu.changeQuality(1);
            }
            else
            {
                CameraManager.Instance.setSleekRender(false);
                CameraManager.Instance.setDrawDistance(false);
                Shader.globalMaximumLOD = 251;
                checkboxQualityIngame.changeQuality(0);
                checkboxQualityMenu.changeQuality(0);
            }
        }
        else // lower settings
        {
            CameraManager.Instance.setSleekRender(false);
            CameraManager.Instance.setDrawDistance(false);
            Shader.globalMaximumLOD = 201;
            checkboxQualityIngame.changeQuality(0);
            checkboxQualityMenu.changeQuality(0);
        }
    }

    public void Show()
    {
        // The time scale check makes Show do nothing while already paused at scale 0, so repeated
        // presses are ignored.
        if (Time.timeScale >= 1f)
        {
            AudioManager.Instance.PlayUI(AudioManager.UI.Button);

            Time.timeScale = 0f;
            // The player's sounds are paused along with time before the panel replaces the ingame
            // UI.
            PlayerFlow.Instance.pauseSound(true);

            UIManager.ShowUI(UIManager.id.inGamePause);
            IngameFlow.Instance.HideUI();

            // fill data                 
            if (GameInfo.IsCup)
            {
                // The live result comes from the component for the current type; any other type
                // leaves int_curRes with its previous value.
                switch (GameInfo.Type)
                {
                    case 1:
                        int_curRes = IngameTypeTime.Instance.Result;
                        break;
                    case 2:
                        int_curRes = IngameTypeCheck.Instance.Result;
                        break;
                    case 3:
                        int_curRes = IngameTypeCrystal.Instance.Result;
                        break;
                    default:
                        break;
                }

                // A record of 0 is shown as "-".
                if (GameInfo.Best_rec == 0)
                {
                    text_bestRec.text = "-";
                }
                else
                {
                    text_bestRec.text = NumberFormat.UpdateNumber(GameInfo.Best_rec);
                }

                if (GameInfo.Total_rec == 0)
                {
                    text_totalRec.text = "-";
                }
                else
                {
                    text_totalRec.text = NumberFormat.UpdateNumber(GameInfo.Total_rec);
                }

                // The current result is shown as a plain number, while the records go through
                // NumberFormat.UpdateNumber.
                text_currentRec.text = int_curRes.ToString();
                
                if (GameInfo.IsTask)
                {
                    // Integer percent of the goal, capped at 100. Result 45 against goal 60 gives
                    // 4500/60 = 75, shown as "(75%)"; 130 against 100 gives 100.
                    tempInt = int_curRes * 100 / GameInfo.Task_goal;
                    if (tempInt > 99)
                    {
                        tempInt = 100;
                    }
                    text_task.text = string.Format(Localization.GetString("cupTsk" + GameInfo.Type) + " (" + tempInt + "%)", GameInfo.Task_goal.ToString());
                }
            }

            // While paused, touch control is off and the UI event system is on; Resume reverses
            // both.
            ControlManager.Instance.TouchSystem(false);
            ControlManager.Instance.EventSystem(true);

            GC.Collect();
        }
    }

    /// <summary>
    /// Reopens the panel from the restart screen without repeating Show's freeze, sound pause and
    /// data fill.
    /// </summary>
    public static void ShowFromRestart()
    {
        UIManager.ShowUI(UIManager.id.inGamePause);
    }

    public void Resume()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        // Restoring scale 1 also re-arms Show's time scale check for the next pause.
        Time.timeScale = 1f;
        PlayerFlow.Instance.pauseSound(false);

        UIManager.HideUI(UIManager.id.inGamePause);
        IngameFlow.Instance.BeginUI_other();
        ControlManager.Instance.TouchSystem(true);
        ControlManager.Instance.EventSystem(false);
    }

    public void ToMenu()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        // Time is restored before leaving, so the next scene does not start at scale 0.
        Time.timeScale = 1f;
        PlayerFlow.Instance.pauseSound(false);

        UIManager.HideUI(UIManager.id.inGamePause);
        IngameFlow.Instance.PlayerBreakAction();
    }

    public void Restart()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        // "rest" set to "0" tells GameRestart.Back to return to this panel rather than to the
        // results screen.
        Saving.setData("rest", "0");

        UIManager.HideUI(UIManager.id.inGamePause);
        IngameFlow.Instance.Restart();
    }

    public void ChangeQuality()
    {
        // On OpenGLES3 and Metal the saved quality cycles 0, 1, 2, 0, and any unexpected value
        // resets to 0. Other devices save nothing and only play a panel's show animation: the
        // ingame one when IngameFlow exists, otherwise the menu one. UpdateQuality then applies
        // the result.
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3 ||
            SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Metal)
        {
            AudioManager.Instance.PlayUI(2);

            tempStr = Saving.getData(Saving.Player.settings, "qlty");
            if (tempStr == "1")
            {
                Saving.setData(Saving.Player.settings, "qlty", "2");
            }
            else if (tempStr == "0")
            {
                Saving.setData(Saving.Player.settings, "qlty", "1");
            }
            else
            {
                Saving.setData(Saving.Player.settings, "qlty", "0");
            }
        }
        else
        {
            AudioManager.Instance.PlayUI(1);
            if (IngameFlow.Instance != null)
            {
                anim_qualChangeIngame.Play("show", -1, 0f);
            }
            else
            {
                anim_qualChangeMenu.Play("show", -1, 0f);
            }
        }

        UpdateQuality();
    }

    public void ChangeSound()
    {
        // Only "0" counts as off; any other stored value, including "1", is toggled to off.
        if (Saving.getData(Saving.Player.settings, "snd") == "0") // if inactive
        {
            AudioManager.Instance.PlayUI(2);

            Saving.setData(Saving.Player.settings, "snd", "1");

            AudioManager.Instance.setSound(true);
            if (PlayerFlow.Instance != null) PlayerFlow.Instance.setSound(true);
            checkboxSoundIngame.changeToggle(false);
            checkboxSoundMenu.changeToggle(false);
        }
        else // if active
        {
            AudioManager.Instance.PlayUI(1);

            Saving.setData(Saving.Player.settings, "snd", "0");

            AudioManager.Instance.setSound(false);
            if (PlayerFlow.Instance != null) PlayerFlow.Instance.setSound(false);
            checkboxSoundIngame.changeToggle(true);
            checkboxSoundMenu.changeToggle(true);
        }
    }

    public void ChangeMusic()
    {
        // Same rule as sound: only "0" turns music on, and every other value turns it off.
        if (Saving.getData(Saving.Player.settings, "msc") == "0") // if inactive
        {
            AudioManager.Instance.PlayUI(2);

            Saving.setData(Saving.Player.settings, "msc", "1");
            MusicManager.Instance.setMusic(true);
            checkboxMusicIngame.changeToggle(false);
            checkboxMusicMenu.changeToggle(false);
        }
        else // if active
        {
            AudioManager.Instance.PlayUI(1);

            Saving.setData(Saving.Player.settings, "msc", "0");
            MusicManager.Instance.setMusic(false);
            checkboxMusicIngame.changeToggle(true);
            checkboxMusicMenu.changeToggle(true);
        }
    }

    public void TypeInfo()
    {
        MenuTravelLevel.Instance.SelectTypeInfo();
    }
}
