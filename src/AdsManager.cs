using Services;
using UnityEngine;

/// <summary>
/// Rewarded ads, which grant their group's reward once watched, and the interstitial shown on the
/// way back to the menu after a run.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance { get; private set; }

    /// <summary>
    /// An interstitial is shown once this many runs were started since the last one.
    /// </summary>
    private const int adsInterval = 3;

    private int adGroup;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// adGroupID picks the reward: 1 opens the chest, 2 the chest's gift bonus, 3 the checkpoint
    /// restart, 4 restores lives in the lobby.
    /// </summary>
    public void ShowRewardedAD(int adGroupID)
    {
        adGroup = adGroupID;
        Ads.ShowRewarded(OnRewardedAD);
    }

    private void OnRewardedAD(bool watched)
    {
        if (!watched)
        {
            return;
        }
        switch (adGroup)
        {
            case 1:
                MenuChest.Instance.OpenChestAd_success();
                break;
            case 2:
                MenuChestOpen.Instance.ShowGiftBonus_success();
                break;
            case 3:
                GameRestart.RestartPointAdDone();
                break;
            case 4:
                GameLobby.Instance.AddLiveAdDone();
                break;
        }
    }

    /// <summary>
    /// Leaves a level for the menu. An interstitial plays first unless a purchase removed ads
    /// (info "ads" is "1"); info "adsIndex", raised at every run start, spaces them out.
    /// </summary>
    public void StartSimpleAD()
    {
        if (Saving.getData(Saving.Player.info, "ads") != "1"
            && intParse.ParseFast(Saving.getData(Saving.Player.info, "adsIndex")) >= adsInterval)
        {
            Saving.setData(Saving.Player.info, "adsIndex", "0");
            Ads.ShowInterstitial(ToMenu);
        }
        else
        {
            ToMenu();
        }
    }

    private void ToMenu()
    {
        ScenesManager.Instance.loadScene("menu_scene");
    }
}
