// SKELETON: to be replaced
using UnityEngine;
public class UIManager : MonoBehaviour
{
    public enum id { inGameLobby, inGamePause, inGameRestart, inGameResults, loadIndicator, loadScreen, menu, menuAgreement, menuChest, menuChestOpen, menuCredits, menuCups, menuCupsLevel, menuCupsList, menuDayReward, menuExit, menuHelp, menuLanguage, menuPlayer, menuPlayerDetails, menuPlayerSkin, menuPlayerUpdate, menuRateApp, menuSettings, menuSettingsAgree, menuSettingsCloud, menuSettingsPolicy, menuSettingsRestart, menuShop, menuShopExpensive, menuShopGifts, menuShopList, menuShopNoGems, menuShopNoGifts, menuTravel, menuTravelLevel, menuTravelLevelInfo, menuTravelList, menuTravelTicket }
    public static void ShowUI(id ui) { }
    public static void HideUI(id ui) { }
}
