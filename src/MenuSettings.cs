/*
 * Settings panel handlers, mostly button actions that play a UI sound and then open a panel, a web
 * or mail link, or a service call. Start logs in to the game service once if the saved "gs_log"
 * setting is "1". Show refreshes the connection indicator from ServiceManager.UserLogin every time
 * the panel opens. Exiting saves data before quitting, and the cloud reload swaps the cloud panel
 * for the load indicator before asking ServiceManager to reload.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSettings : MonoBehaviour {

    public static MenuSettings Instance { get; private set; }

    [SerializeField] private Animator GameServiceConnection, animCloudInfo, animRestoreInfo;
    [SerializeField] private Sprite[] GameServiceSprites;
    [SerializeField] private Image GameServiceImage;
    [SerializeField] private LangText GameServiceStatus;

    private const string socialPage_facebook = "https://www.facebook.com/gamestudio";
    private const string socialPage_vk = "https://vk.com/gamestudio.games";
    private const string socialPage_insta = "https://www.instagram.com/gamestudio.games";
    private const string socialPage_twitter = "https://twitter.com/gamestudio";
    private const string contactSupportEmail = "support@gamestudio.example";
    private const string otherGamesApps = "https://play.google.com/store/apps/developer?id=Game+Studio";

    private void Awake() {
        Instance = this;
        // The connection widget starts on its first sprite and in its Android animator state.
        GameServiceImage.sprite = GameServiceSprites[0];
        GameServiceConnection.SetBool("isAndroid", true);
    }

    private void Start() {
        if (Saving.getData(Saving.Player.settings, "gs_log") == "1") {
            ServiceManager.Instance.GameServiceLogin();
        }
        // Disabled after the one-time login check; the public button methods still run when called
        // directly.
        this.enabled = false;
    }

    public void Show() {
        UIManager.ShowUI(UIManager.id.menuSettings);
        ConnectGameServiceUpdateStatus();
    }

    public void Hide() {
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuSettings);
    }

    public void ShowCloudInfo() {
        AudioManager.Instance.PlayUI(2);
        animCloudInfo.Play("show");
    }

    public void RestorePurchases() {
        AudioManager.Instance.PlayUI(2);
        animRestoreInfo.Play("show");
    }

    public void ConnectGameService() {
        ServiceManager.Instance.GameServiceLogin();
    }

    public void ConnectGameServiceUpdateStatus() {
        // The animator "active" flag and the status text both follow UserLogin; the text is a
        // localization key handed to LangText.
        GameServiceConnection.SetBool("active", ServiceManager.UserLogin);
        GameServiceConnection.SetTrigger("Normal");

        if (ServiceManager.UserLogin) {
            GameServiceStatus.TextLang = "Connected";
        } else {
            GameServiceStatus.TextLang = "Disconnected";
        }
    }

    public void SocialPage() {
        AudioManager.Instance.PlayUI(2);

        // Russian picks one social page and every other language picks the other, each logging its
        // own analytics event.
        if (Localization.CurrentLanguage == SystemLanguage.Russian) {
            ServiceManager.Instance.FirebaseLogEvent("SocialPageVK");
            Application.OpenURL(socialPage_vk);
        } else {
            ServiceManager.Instance.FirebaseLogEvent("SocialPageFB");
            Application.OpenURL(socialPage_facebook);
        }
    }

    public void SocialInsta() {
        AudioManager.Instance.PlayUI(2);
        Application.OpenURL(socialPage_insta);
        ServiceManager.Instance.FirebaseLogEvent("SocialPageInsta");
    }

    public void SocialTwitter() {
        AudioManager.Instance.PlayUI(2);
        Application.OpenURL(socialPage_twitter);
        ServiceManager.Instance.FirebaseLogEvent("SocialPageTwitter");
    }

    public void Agreement() {
        AudioManager.Instance.PlayUI(2);
        MenuAgreement.Instance.Show(false);
        ServiceManager.Instance.FirebaseLogEvent("AgreementView");
    }

    public void OtherGamesApps() {
        AudioManager.Instance.PlayUI(2);
        Application.OpenURL(otherGamesApps);
    }

    public void ShowCredits() {
        AudioManager.Instance.PlayUI(2);
        UIManager.ShowUI(UIManager.id.menuCredits);

        // The first credits view records the "credit" stat and unlocks the movie achievement;
        // later views only show the panel.
        if (AchieveManager.AchieveData[(int)achv.movie] == '0') {
            Saving.setData(Saving.Player.playerStat, "credit", "1");
            AchieveManager.Instance.UpdateAchievement((int)achv.movie);
        }
    }

    public void HideCredits() {
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuCredits);
    }
    
    public void ShowLanguage() {
        AudioManager.Instance.PlayUI(2);
        UIManager.ShowUI(UIManager.id.menuLanguage);
    }

    public void HideLanguage() {
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuLanguage);
    }
    
    public void ContactSupport() {
        AudioManager.Instance.PlayUI(2);
        // The subject is already percent-encoded because it goes straight into the mailto URL.
        string subject = "Support%20-%20Animal%20Adventure%20Downhill%20Rush";
        Application.OpenURL("mailto:" + contactSupportEmail + "?subject=" + subject);
    }

    public void ExitGame() {
        AudioManager.Instance.PlayUI(2);
        UIManager.ShowUI(UIManager.id.menuExit);
    }

    public void ExitGameYes() {
        // Saves first so progress is written before the application quits.
        Saving.saveData();
        AudioManager.Instance.PlayUI(2);
        Application.Quit();
    }

    public void ExitGameNo() {
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuExit);
    }

    public void Reload() {
        AudioManager.Instance.PlayUI(2);
        UIManager.HideUI(UIManager.id.menuSettingsCloud);
        UIManager.ShowUI(UIManager.id.loadIndicator);
        // The enum value is cast because SetCloudSave takes an int.
        ServiceManager.Instance.SetCloudSave((int)Cloud.Reload);
    }

    private void OnApplicationQuit() {
        AchieveManager.Instance.SaveAchievementsStatus();
    }

}
