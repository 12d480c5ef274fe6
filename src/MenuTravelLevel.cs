/*
 * Shows the selected level's details and its difficulty choice before play. Show reads the "lvl"
 * and "gameData" strings saved by MenuTravel.SelectLevel, along with the level's status digit. It
 * fills in the name, image, star total and game type, and unless it is returning from a later
 * screen it resets the continue button and the difficulty buttons. SelectDifficult writes the
 * chosen difficulty into gameData and enables continue. Continue hands over to MenuPlayer, and
 * Back returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuTravelLevel : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI lvlName;
    [SerializeField] private Image levelImage;
    [SerializeField] private TextMeshProUGUI text_totalStars;

    private int currentTypeSelection, LevelSelected, LevelID;

    [SerializeField] private Button[] difficult;
    /// <summary>
    /// Sized for three. More difficulty buttons than that would overflow in Awake.
    /// </summary>
    private Animator[] difficult_anim = new Animator[3];
    [SerializeField] private Button but_continue;
    private Animator anim_butContinue;

    [SerializeField] private Image typeImage;
    [SerializeField] private Image typeInfoImage;
    [SerializeField] private TextMeshProUGUI typeText;
    [SerializeField] private TextMeshProUGUI typeInfoText;

    private int Type;

    private int diffCompleted;

    private string lvlInfo;

    public static MenuTravelLevel Instance {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;

        for (int i = 0; i < difficult.Length; i++)
        {
            difficult_anim[i] = difficult[i].GetComponent<Animator>();
        }

        anim_butContinue = but_continue.GetComponent<Animator>();
    }

    private void UpdateLevelData()
    {
        // "lvl" holds a two-digit level ID followed by a two-digit one-based list position. For
        // example, "0703" gives LevelID 7 and, after the decrement, LevelSelected 2, which then
        // indexes the level status string.
        lvlInfo = Saving.getData("lvl");
        LevelID = intParse.ParseFast(lvlInfo.Substring(0, 2));
        LevelSelected = intParse.ParseFast(lvlInfo.Substring(2, 2));
        Type = intParse.ParseFast(Saving.getData("gameData").Substring(0, 1));
        LevelSelected--;
        lvlInfo = Saving.getData(Saving.Player.lvlStat, "data").Substring(LevelSelected, 1);
    }

    private void ResetContinueButton()
    {
        but_continue.interactable = false;
        anim_butContinue.SetTrigger("Disabled");
    }

    private void EnableContinueButton()
    {
        but_continue.interactable = true;
        anim_butContinue.SetTrigger("Normal");
    }

    public void Show(bool isBack)
    {
        UIManager.ShowUI(UIManager.id.menuTravelLevel);

        UpdateLevelData();

        levelImage.sprite = GameInfo.Instance.GetSprLvlScreen(LevelID);
        lvlName.text = MenuTravel.lvlNames[LevelSelected].lvlName;
        text_totalStars.text = MenuTravel.stars_total[LevelSelected].lvlStarsTotal;

        typeImage.sprite = GameInfo.Instance.GetSprGameType(Type);
        typeText.text = Localization.GetString("infoType" + Type);

        CameraManager.Instance.activateCutScene("MenuLevel");
        MenuHelp.ShowDiffHelp();
        // When isBack is true the reset is skipped, so the selection made before moving to the
        // next screen is kept.
        if (!isBack)
        {
            ResetContinueButton();
            UpdateDifficultWindow();
        }
    }

    public void Hide()
    {
        UIManager.HideUI(UIManager.id.menuTravelLevel);
        MenuHelp.Hide();
    }

    private void ResetSelection()
    {
        ResetContinueButton();
    }

    public void Back()
    {
        AudioManager.Instance.PlayUI(1);
        Hide();
        ResetSelection();
        Menu.Instance.ShowMenu();
    }

    private void UpdateDifficultWindow()
    {
        // The status digit minus one gives the number of completed difficulties. Digit 3 gives 2:
        // buttons 0 and 1 show done, button 2 is open but not done, and the rest are disabled.
        // Digit 1 gives 0, so only the first button is open.
        diffCompleted = intParse.ParseFast(lvlInfo);
        diffCompleted--;

        for (int i = 0; i < difficult.Length; i++)
        {
            if (i < diffCompleted)
            {
                difficult[i].interactable = true;
                difficult_anim[i].SetTrigger("Normal");
                difficult_anim[i].SetBool("done", true);
            }
            else if (i == diffCompleted)
            {
                difficult[i].interactable = true;
                difficult_anim[i].SetTrigger("Normal");
                difficult_anim[i].SetBool("done", false);
            }
            else
            {
                difficult[i].interactable = false;
                difficult_anim[i].SetTrigger("Disabled");
            }
            difficult_anim[i].SetBool("active", false);
        }
    }

    public void SelectDifficult(int diffID)
    {
        AudioManager.Instance.PlayUI(2);

        if (MenuHelp.HelpID == 2)
        {
            MenuHelp.HelpID = 3;
        }

        EnableContinueButton();

        // This overwrites the character at index 1, so gameData must be at least two characters
        // long. MenuTravel.SelectLevel guarantees that by writing the type followed by "0".
        Saving.setData("gameData", Saving.getData("gameData").Remove(1, 1).Insert(1, diffID.ToString()));

        for (int i = 0; i < difficult.Length; i++)
        {
            // Buttons below diffID light up. For example, diffID 2 activates buttons 0 and 1.
            if (i < diffID)
            {
                difficult_anim[i].SetBool("active", true);
            }
            else
            {
                difficult_anim[i].SetBool("active", false);
            }

            // Only buttons unlocked by UpdateDifficultWindow get the Normal trigger, so locked
            // buttons keep their disabled look.
            if (i <= diffCompleted)
            {
                difficult_anim[i].SetTrigger("Normal");
            }
        }
    }

    public void SelectTypeInfo()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        typeInfoImage.sprite = typeImage.sprite;
        // If the type text is empty, the panel falls back to the type 0 description.
        if (typeText.text != string.Empty)
        {
            typeInfoText.text = typeText.text;
        }
        else
        {
            typeInfoText.text = Localization.GetString("infoType0");
        }

        UIManager.ShowUI(UIManager.id.menuTravelLevelInfo);
    }

    public void Continue()
    {
        AudioManager.Instance.PlayUI(2);
        Hide();
        MenuPlayer.Instance.Show();
    }

    public void CloseTypeInfo()
    {
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuTravelLevelInfo);
    }
}
