/*
 * Drives the level-select travel list. Awake caches each level animator's child components into
 * parallel arrays indexed by list position. UpdateLvls reads the saved base cost and the level
 * status string, and UpdateLvl then puts each entry into one of three states: unlocked, buyable
 * ticket, or locked behind a star count. SelectLevel saves the chosen level's data and routes to
 * the level menu or the ticket menu. Show and Hide manage the panel and keep the horizontal scroll
 * position in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuTravel : MonoBehaviour
{
    [SerializeField] private Animator[] anim_lvls;
    /// <summary>
    /// These arrays are filled in Awake from anim_lvls. Entries past anim_lvls.Length stay null,
    /// and more than 50 animators would overflow them.
    /// </summary>
    private PriceGifts[] prices = new PriceGifts[50];
    private LvlSprite[] lvlSprites = new LvlSprite[50];
    public static LvlStarsTotal[] stars_total = new LvlStarsTotal[50];
    public static LvlName[] lvlNames = new LvlName[50];
    private static int[] lvlsUnlock = new int[50];
    private static int[] lvlsStars = new int[50];
    private static bool[] isLvlLocked = new bool[50];
    private static LangText[] langTexts = new LangText[50];

    private int lvlCost, lvlCostTemp;
    private int levelID, levelNo;
    private string lvlInfo;
    [SerializeField] private CupTasksIcon highlight;
    private bool isFirstShow = true;
    public Sprite spr_locked;
    [SerializeField] private ScrollRect scroll;

    public static MenuTravel Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;

        for (int i = 0; i < anim_lvls.Length; i++)
        {
            prices[i] = anim_lvls[i].GetComponentInChildren<PriceGifts>();
            lvlSprites[i] = anim_lvls[i].GetComponentInChildren<LvlSprite>();
            stars_total[i] = anim_lvls[i].GetComponentInChildren<LvlStarsTotal>();
            lvlNames[i] = anim_lvls[i].GetComponentInChildren<LvlName>();
            langTexts[i] = anim_lvls[i].GetComponentInChildren<LangText>();
        }
    }

    private void Start()
    {
        if (PlayerPrefs.HasKey("scrollLvl"))
        {
            StartCoroutine("LocateFirst");
        }
        UpdateLvlNames();
    }

    /// <summary>
    /// Waits for the end of the frame before enabling the scroll view and applying the position
    /// that Hide saved.
    /// </summary>
    private IEnumerator LocateFirst()
    {
        yield return new WaitForEndOfFrame();
        scroll.enabled = true;
        scroll.horizontalNormalizedPosition = PlayerPrefs.GetFloat("scrollLvl");
    }

    public void UpdateLvlNames()
    {
        for (int i = 0; i < anim_lvls.Length; i++)
        {
            lvlNames[i].UpdateLvlName(i + 1);
        }
    }

    public void UpdateLvls()
    {
        // UpdateLvls must run before any UpdateLvl(x, false) call, because that path relies on the
        // lvlCostTemp and lvlInfo cached here.
        lvlCostTemp = intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "lvlCost"));

        lvlInfo = Saving.getData(Saving.Player.lvlStat, "data");

        for (int x = 0; x < anim_lvls.Length; x++)
        {
            UpdateLvl(x, false);
        }
    }

    public void UpdateLvl(int x, bool isTicketPurchase)
    {
        if(isTicketPurchase)
        {
            lvlInfo = Saving.getData(Saving.Player.lvlStat, "data");
        }
        // The status string holds one digit per level at index x. A 0 means the level is not
        // bought yet. A value n of 1 or more means unlocked, and n - 1 is passed on as the star
        // total to show.
        lvlsUnlock[x] = intParse.ParseFast(lvlInfo.Substring(x, 1));
        
        if (lvlsUnlock[x] >= 1)
        {
            isLvlLocked[x] = false;
            anim_lvls[x].SetBool("isTicket", false);
            anim_lvls[x].SetBool("isDisabled", false);
            anim_lvls[x].SetTrigger("Normal");
            lvlSprites[x].SetImage();
            stars_total[x].UpdateStarsTotal(lvlsUnlock[x] - 1);
            langTexts[x].TextLang = "Select";
        }
        else
        {
            // A level that is not bought becomes a ticket offer once the player's star count
            // reaches the threshold from GetLvlUnlockStar. Otherwise it stays locked and displays
            // that threshold.
            lvlsStars[x] = GetLvlUnlockStar(x);

            CoinsManager.updateStars();

            if (CoinsManager.stars >= lvlsStars[x])
            {
                isLvlLocked[x] = false;
                // The first level's ticket is free and highlighted. Later levels cost the price
                // built by SetLvlPrice.
                if(x != 0)
                {
                    SetLvlPrice(x);
                    prices[x].UpdatePrice(lvlCost);
                }
                else
                {
                    highlight.Activate();
                    prices[x].UpdatePrice(0);

                }
                lvlSprites[x].SetImage();
                anim_lvls[x].SetBool("isTicket", true);
                anim_lvls[x].SetBool("isDisabled", false);
                anim_lvls[x].SetTrigger("Normal");
                langTexts[x].TextLang = "Ticket";
            }
            else
            {
                isLvlLocked[x] = true;
                lvlSprites[x].SetLocked();
                anim_lvls[x].SetBool("isDisabled", true);
                stars_total[x].UpdateStarsUnlock(lvlsStars[x]);
            }
        }
    }

    private int GetLvlUnlockStar(int lvl)
    {
        // The threshold is floor(1.5 × index). Index 0 needs 0 stars, index 1 needs 1, index 2
        // needs 3, and index 3 needs 4.
        return (int)((lvl * 3) * .5f);
    }

    public void DeactivateLvlHighlight()
    {
        highlight.Deactivate();
    }

    /// <summary>
    /// The price is base × (1 + sum of (a+1) for a = 1..level). With base 10 and level 2 that is 10
    /// + 20 + 30 = 60. MenuTravelTicket.SetLvlPrice uses the same formula.
    /// </summary>
    private void SetLvlPrice (int level)
    {
        lvlCost = lvlCostTemp;
        for (int a = 1; a <= level; a++)
        {
            lvlCost += lvlCostTemp * (a + 1);
        }
    }

    /// <summary>
    /// The first two characters of lvlData are parsed as levelNo, characters 2–3 give the one-based
    /// list position, and the last character is a type digit. Everything except that last character
    /// is saved as "lvl", and the last character plus "0" is saved as "gameData"; MenuTravelLevel
    /// reads both.
    /// </summary>
    public void SelectLevel (string lvlData)
    {
        Saving.setData("lvl", lvlData.Substring(0, lvlData.Length - 1));
        
        levelID = intParse.ParseFast(lvlData.Substring(2, 2));
        levelID--;

        if (isLvlLocked[levelID])
        {
            IconInfo.Instance.ShowInfoLockLvl();
            return;
        }

        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        Saving.setData("gameData", lvlData.Substring(lvlData.Length - 1) + "0");

        // The status is re-read from saved data rather than from the cached lvlInfo, so a ticket
        // bought since UpdateLvls is seen here.
        lvlsUnlock[levelID] = intParse.ParseFast(Saving.getData(Saving.Player.lvlStat, "data").Substring(levelID, 1));

        if (lvlsUnlock[levelID] >= 1)
        {
            Menu.Instance.HideMenu();
            MenuTravelLevel.Instance.Show(false);
        }
        else if (levelID != 0)
        {
            SetLvlPrice(levelID);
            levelNo = intParse.ParseFast(lvlData.Substring(0, 2));
            MenuTravelTicket.Instance.Show(levelNo, levelID, lvlCost);
        }
        else
        {
            MenuTravelTicket.Instance.Show(1, levelID, 0);
        }
    }

    public void Show()
    {
        UIManager.ShowUI(UIManager.id.menuTravel);
        UIManager.ShowUI(UIManager.id.menuTravelList);
        // Only the first Show restores the saved scroll position. Later shows keep the current
        // position.
        if (isFirstShow)
        {
            isFirstShow = false;
            StartCoroutine("LocateFirst");
        }
    }

    public void Hide()
    {
        // Saved here so the next Start, or the first Show, can restore the same scroll position.
        PlayerPrefs.SetFloat("scrollLvl", scroll.horizontalNormalizedPosition);
        UIManager.HideUI(UIManager.id.menuTravel);
        UIManager.HideUI(UIManager.id.menuTravelList);
    }

}
