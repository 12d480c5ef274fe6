using UnityEngine;

/// <summary>
/// Shows and hides the panels of the persistent UI, one GameObject per id. Panels are independent,
/// so several can be open at once, and showing or hiding one twice changes nothing.
/// </summary>
public class UIManager : MonoBehaviour
{
    public enum id
    {
        loadScreen,
        loadIndicator,
        menu,
        menuAgreement,
        menuSettingsAgree,
        menuSettingsPolicy,
        menuSettingsRestart,
        menuSettingsCloud,
        menuSettings,
        menuCredits,
        menuLanguage,
        menuExit,
        menuRateApp,
        menuDayReward,
        menuHelp,
        menuTravel,
        menuTravelList,
        menuTravelLevel,
        menuTravelLevelInfo,
        menuTravelTicket,
        menuCups,
        menuCupsList,
        menuCupsLevel,
        menuChest,
        menuChestOpen,
        menuShop,
        menuShopList,
        menuShopExpensive,
        menuShopGifts,
        menuShopNoGems,
        menuShopNoGifts,
        menuPlayer,
        menuPlayerDetails,
        menuPlayerSkin,
        menuPlayerUpdate,
        inGameLobby,
        inGamePause,
        inGameRestart,
        inGameResults,
    }

    /// <summary>
    /// One panel per id, in the order of the enum.
    /// </summary>
    [SerializeField] private GameObject[] panels;

    private static GameObject[] ui;

    /// <summary>
    /// Every panel starts hidden until something shows it.
    /// </summary>
    private void Awake()
    {
        ui = panels;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }
    }

    public static void ShowUI(id panel)
    {
        ui[(int)panel].SetActive(true);
    }

    public static void HideUI(id panel)
    {
        ui[(int)panel].SetActive(false);
    }
}
