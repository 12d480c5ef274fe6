using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name and runs what a scene needs once it has loaded: the menu's refresh and
/// first show for "menu_scene", a fresh run state for a level ("lvl_NN", "lvl_training", "cup_N").
/// </summary>
public class ScenesManager : MonoBehaviour
{
    public static ScenesManager Instance { get; private set; }

    /// <summary>
    /// Already the new name when the new scene's Start runs.
    /// </summary>
    public static string CurrentSceneName { get; private set; }

    private void Awake()
    {
        Instance = this;
        SceneManager.sceneLoaded += SceneLoaded;
    }

    /// <summary>
    /// The load happens at the start of the next frame, so the caller's code after this call still
    /// runs in the current scene.
    /// </summary>
    public void loadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Runs after the new scene's Awake and before its Start.
    /// </summary>
    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        CurrentSceneName = scene.name;

        // A new scene starts a new run, and the save may have been replaced (cloud reload), so
        // the currencies and lives are read again before anything shows them.
        CoinsManager.updateGems();
        CoinsManager.resetIngameGifts();
        CoinsManager.updateStars();
        LivesManager.UpdateLives();
        LivesManager.UpdateLivesBUY();

        if (FlareObject.Instance != null)
        {
            FlareObject.Instance.UpdateCamera();
        }

        if (CurrentSceneName == "menu_scene")
        {
            MenuEntry();
        }
        else if (CurrentSceneName.StartsWith("lvl_") || CurrentSceneName.StartsWith("cup_"))
        {
            LevelEntry();
        }

        UIManager.HideUI(UIManager.id.loadScreen);
        UIManager.HideUI(UIManager.id.loadIndicator);
    }

    /// <summary>
    /// Order matters: the cup states from UpdateCups feed CheckTimer, CheckCupTicketItem and the
    /// badges, and the network time is synced first so the chest and task timers count from now.
    /// The preview model takes the saved sledge and equipment.
    /// The rate prompt waits for a session without the day reward and for the star count saved in
    /// "rate" ("0" + stars); "10" and "20" never ask again.
    /// </summary>
    private void MenuEntry()
    {
        TimeManager.OnlineTime();
        MenuHelp.UpdateHelpID();

        PlayerSkinUpdate.Instance.SetMenuPlayerPos();
        PlayerSkinUpdate.Instance.EquipItems();
        MenuPlayerSkin.Instance.UpdateSledgeSkin();

        MenuTravel.Instance.UpdateLvls();
        MenuCups.Instance.UpdateCups();
        MenuCups.Instance.CheckTimer();
        MenuCups.Instance.CheckCupTicketItem();
        MenuTravelChests.Instance.UpdateChests();
        MenuShopChests.Instance.UpdateFreeChest();
        IconInfo.Instance.UpdateAll();

        Menu.Instance.ShowMenu();
        MenuDayReward.Instance.Show();

        string rate = Saving.getData(Saving.Player.info, "rate");
        if (!MenuDayReward.isDayRewardDisplayed && rate.Substring(0, 1) == "0" && CoinsManager.stars >= intParse.ParseFast(rate.Substring(1)))
        {
            MenuRateApp.Instance.Show();
        }
    }

    /// <summary>
    /// A run starts at the first checkpoint (CoinsManager drops the run's gifts on every load), and
    /// GameInfo is read before the level's Start needs its type and difficulty. The menu timers
    /// stop while the level runs.
    /// </summary>
    private void LevelEntry()
    {
        MenuTravelChests.Instance.StopTimers();
        MenuShopChests.Instance.StopTimer();

        Saving.setData("startPos", "0");
        GameInfo.UpdateInfo();
        GameInfoStart.Instance.UpdateInfo();
    }
}
