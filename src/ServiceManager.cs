using Services;
using UnityEngine;

/// <summary>
/// The game's side of the online services: analytics and Facebook (as the privacy choices allow),
/// game-service sign-in, cup leaderboards and the cloud save.
/// </summary>
public class ServiceManager : MonoBehaviour
{
    public static ServiceManager Instance { get; private set; }

    /// <summary>
    /// True once the player is signed in to the game services.
    /// </summary>
    public static bool UserLogin { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Runs once the agreement is accepted. Facebook starts only if the player allowed it, so a
    /// change of that choice applies after a restart.
    /// </summary>
    public void InitializeServices()
    {
        if (Saving.getData(Saving.Player.settings, "gdpr")[1] == '1')
        {
            Facebook.Init();
        }
    }

    // ===== Analytics =====
    /// <summary>
    /// Events are sent only while the analytics choice ("gdpr" index 0) is on, checked on every
    /// call, so refusing it stops them at once.
    /// </summary>
    public void FirebaseLogEvent(string name)
    {
        if (IsAnalyticsOn())
        {
            Analytics.LogEvent(name);
        }
    }

    public void FirebaseLogEvent(string name, string param, int value)
    {
        if (IsAnalyticsOn())
        {
            Analytics.LogEvent(name, param, value);
        }
    }

    public void FirebaseLogEvent(string name, string param, string value)
    {
        if (IsAnalyticsOn())
        {
            Analytics.LogEvent(name, param, value);
        }
    }

    private bool IsAnalyticsOn()
    {
        return Saving.getData(Saving.Player.settings, "gdpr")[0] == '1';
    }

    // ===== Sign-in =====
    /// <summary>
    /// Does nothing when already signed in, since MenuSettings.Start also asks whenever "gs_log" is
    /// on.
    /// </summary>
    public void GameServiceLogin()
    {
        if (UserLogin)
        {
            return;
        }
        GameServices.SignIn(OnLogin);
    }

    /// <summary>
    /// A sign-in is saved in "gs_log" so the next start signs in by itself. The save happens before
    /// UserLogin is set, so it does not overwrite the cloud save that is looked at next.
    /// </summary>
    private void OnLogin(bool success)
    {
        if (success)
        {
            Saving.setData(Saving.Player.settings, "gs_log", "1");
            Saving.saveData();
            UserLogin = true;
            SetCloudSave((int)Cloud.Load);
        }

        MenuSettings.Instance.ConnectGameServiceUpdateStatus();
        // The agreement rows only change what its panel shows, so refreshing them while it is
        // closed changes nothing the player sees.
        if (MenuAgreement.Instance != null)
        {
            MenuAgreement.Instance.UpdateAgreementInfo();
        }
    }

    // ===== Leaderboards =====
    /// <summary>
    /// kind 0 is the best score and 1 the total. A score the service took sets that flag of the cup
    /// stat to "1"; the flag reaches the save with the next save. "-" is a zero score, which is not
    /// reported. Signed out, nothing is sent and the flag stays "0" so a later report catches up.
    /// </summary>
    public void ReportLeaderbordScores(string leaderboardId, string score, string cupNum, int kind)
    {
        if (!UserLogin || score == "-")
        {
            return;
        }
        GameServices.ReportScore(long.Parse(score), leaderboardId, success =>
        {
            if (success)
            {
                string cupInfo = Saving.getData(Saving.Player.cupStat, cupNum);
                Saving.setData(Saving.Player.cupStat, cupNum, cupInfo.Remove(kind, 1).Insert(kind, "1"));
            }
        });
    }

    /// <summary>
    /// Signs in first when needed; the leaderboard opens only for a signed-in player.
    /// </summary>
    public void ShowSpecificLeaderboard(string leaderboardId)
    {
        GameServiceLogin();
        if (UserLogin)
        {
            GameServices.ShowLeaderboard(leaderboardId);
        }
    }

    // ===== Cloud save =====
    /// <summary>
    /// mode is a Cloud value. Save uploads the "playerData" just written to PlayerPrefs; Load and
    /// Reload fetch the cloud save.
    /// </summary>
    public void SetCloudSave(int mode)
    {
        switch ((Cloud)mode)
        {
            case Cloud.Load:
                GameServices.CloudLoad(OnCloudLoad);
                break;
            case Cloud.Save:
                GameServices.CloudUpload(PlayerPrefs.GetString("playerData"));
                break;
            case Cloud.Reload:
                GameServices.CloudLoad(OnCloudReload);
                break;
        }
    }

    /// <summary>
    /// A cloud save that differs from this device's save is offered in the cloud panel, whose
    /// Reload button applies it.
    /// </summary>
    private void OnCloudLoad(string data)
    {
        if (!string.IsNullOrEmpty(data) && data != PlayerPrefs.GetString("playerData"))
        {
            UIManager.ShowUI(UIManager.id.menuSettingsCloud);
        }
    }

    /// <summary>
    /// The cloud save is bound to this device, stored and read again, with the purchases listed on
    /// this device replayed into it. Its sound, music, quality and language apply at once, then the
    /// scene is loaded afresh so every screen and manager reads it. Nothing is saved before
    /// PrepareData, since that would write the old data over it.
    /// </summary>
    private void OnCloudReload(string data)
    {
        if (!string.IsNullOrEmpty(data))
        {
            Saving.updateAppID(ref data);
            PlayerPrefs.SetString("playerData", data);
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString("restoreList")))
            {
                PlayerPrefs.SetInt("restore", 1);
            }
            PlayerPrefs.Save();
            Saving.PrepareData();
            GamePause.Instance.Start();
            Localization.ShowTexts();
            ScenesManager.Instance.loadScene(ScenesManager.CurrentSceneName);
        }
        UIManager.HideUI(UIManager.id.loadIndicator);
    }
}
