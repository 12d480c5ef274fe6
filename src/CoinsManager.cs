using UnityEngine;

/// <summary>
/// Gems, gifts and stars. The statics back every reader; the labels are the ones this object
/// holds, indexed by the id enums. Values are set in the save only in memory: callers decide when
/// to save.
/// </summary>
public class CoinsManager : MonoBehaviour
{
    public static CoinsManager Instance { get; private set; }

    public enum gemsID { menu, ingameRestart }
    public enum giftsID { menu, menuPlayer, ingame, ingameLobby, ingameResults }
    public enum starsID { menu, menuPlayer }

    /// <summary>
    /// Indexed by gemsID.
    /// </summary>
    [SerializeField] private GemsUI[] ui_gems;
    /// <summary>
    /// Indexed by giftsID. The ingame entry stays empty: the level's own GiftsUI_ingame is used.
    /// </summary>
    [SerializeField] private GiftsUI[] ui_gifts;
    /// <summary>
    /// Indexed by starsID.
    /// </summary>
    [SerializeField] private StarsUI[] ui_stars;

    public static int gems;
    /// <summary>
    /// The saved gifts plus the ones picked up in the running level, which are credited only by
    /// AddGifts on the results screen.
    /// </summary>
    public static int gifts;
    public static int stars;
    /// <summary>
    /// Gifts picked up in the current run. Set back to 0 by a restart and by each scene load
    /// (ScenesManager).
    /// </summary>
    public static int gifts_ingame;

    private void Awake()
    {
        Instance = this;
        updateGems();
        resetIngameGifts();
        updateStars();
    }

    private static int SavedGifts()
    {
        return intParse.ParseFast(Saving.getData(Saving.Player.player, "gifts"));
    }

    // ===== Gems =====
    public static void updateGems()
    {
        gems = intParse.ParseFast(Saving.getData(Saving.Player.player, "gems"));
    }

    public static void AddGems(int value)
    {
        ChangeGems(value);
    }

    /// <summary>
    /// No check here: callers verify with VerifyGems first.
    /// </summary>
    public static void DeductGems(int value)
    {
        ChangeGems(-value);
    }

    private static void ChangeGems(int value)
    {
        gems = intParse.ParseFast(Saving.getData(Saving.Player.player, "gems")) + value;
        Saving.setData(Saving.Player.player, "gems", gems.ToString());
        AnimateGems(value < 0);
    }

    /// <summary>
    /// False when the gems fall short; the no-gems panel then shows the missing amount.
    /// </summary>
    public static bool VerifyGems(int price)
    {
        if (gems >= price)
        {
            return true;
        }
        MenuShopNoGems.Instance.Show(price - gems);
        return false;
    }

    // ===== Gifts =====
    public static void AddGifts(int value)
    {
        ChangeGifts(value);
    }

    /// <summary>
    /// No check here: callers verify with VerifyGifts first.
    /// </summary>
    public static void DeductGifts(int value)
    {
        ChangeGifts(-value);
    }

    private static void ChangeGifts(int value)
    {
        gifts = SavedGifts() + value;
        Saving.setData(Saving.Player.player, "gifts", gifts.ToString());
        AnimateGifts(value < 0);
    }

    /// <summary>
    /// False when the gifts fall short; the no-gifts panel then shows the missing amount.
    /// </summary>
    public static bool VerifyGifts(int price)
    {
        if (gifts >= price)
        {
            return true;
        }
        MenuShopNoGifts.Instance.Show(price - gifts);
        return false;
    }

    /// <summary>
    /// One gift picked up in a level: counted for the run and shown at once, but not saved.
    /// </summary>
    public static void AddGift()
    {
        gifts_ingame++;
        gifts++;
    }

    /// <summary>
    /// Drops the run's uncredited gifts.
    /// </summary>
    public static void resetIngameGifts()
    {
        gifts_ingame = 0;
        gifts = SavedGifts();
    }

    /// <summary>
    /// Credits the run's gifts once more, with the lives bonus when the results paid one (a
    /// completed level, not a cup).
    /// </summary>
    public static void DoubleGifts()
    {
        int bonus = 0;
        if (GameResults.result && !GameInfo.IsCup)
        {
            bonus = intParse.ParseFast(Saving.getData("bonus"));
        }
        AddGifts(gifts_ingame + bonus);
    }

    // ===== Stars =====
    public static void updateStars()
    {
        stars = intParse.ParseFast(Saving.getData(Saving.Player.player, "stars"));
    }

    // ===== Labels =====
    public static void UpdateGemsUI(gemsID target)
    {
        Instance.ui_gems[(int)target].UpdateUI();
    }

    public static void UpdateGiftsUI(giftsID target)
    {
        if (target == giftsID.ingame)
        {
            GiftsUI_ingame.Instance.UpdateUI();
        }
        else
        {
            Instance.ui_gifts[(int)target].UpdateUI();
        }
    }

    /// <summary>
    /// The counting form: the label counts from its shown value to the current one.
    /// </summary>
    public static void UpdateGiftsUI(giftsID target, bool isDeduct)
    {
        if (target == giftsID.ingame)
        {
            if (isDeduct)
            {
                GiftsUI_ingame.Instance.UpdateUI();
            }
            else
            {
                GiftsUI_ingame.Instance.Add();
            }
        }
        else if (isDeduct)
        {
            Instance.ui_gifts[(int)target].Deduct();
        }
        else
        {
            Instance.ui_gifts[(int)target].Add();
        }
    }

    /// <summary>
    /// Stars are also written by the results screen directly, so they are read again first.
    /// </summary>
    public static void UpdateStarsUI(starsID target)
    {
        updateStars();
        Instance.ui_stars[(int)target].UpdateUI();
    }

    /// <summary>
    /// Labels on screen count to the new value. Hidden ones are set when their screen shows them
    /// (Update*UI).
    /// </summary>
    private static void AnimateGems(bool isDeduct)
    {
        foreach (GemsUI label in Instance.ui_gems)
        {
            if (label == null || !label.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (isDeduct)
            {
                label.Deduct();
            }
            else
            {
                label.Add();
            }
        }
    }

    private static void AnimateGifts(bool isDeduct)
    {
        foreach (GiftsUI label in Instance.ui_gifts)
        {
            if (label == null || !label.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (isDeduct)
            {
                label.Deduct();
            }
            else
            {
                label.Add();
            }
        }
    }
}
