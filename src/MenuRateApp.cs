/*
 * Rate-the-game prompt. Each of its three answers plays a sound, stores a code under info "rate",
 * logs a Firebase event and closes the panel; only GoRate also opens the store page.
 */
using UnityEngine;

public class MenuRateApp : MonoBehaviour {

    public static MenuRateApp Instance { get; private set; }

    private const string app_link = "https://play.google.com/store/apps/details?id=com.gamestudio.animaladventure";

    private void Awake() {
        Instance = this;
    }

    public void Show() {
        ServiceManager.Instance.FirebaseLogEvent("RateShow");
        UIManager.ShowUI(UIManager.id.menuRateApp);
    }

    public void Hide() {
        UIManager.HideUI(UIManager.id.menuRateApp);
    }

    public void GoLate() {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        // Stores "0" followed by the star count plus five, so 12 stars give "017"; the other
        // answers store the fixed codes "10" and "20".
        Saving.setData(Saving.Player.info, "rate", "0" + (CoinsManager.stars + 5).ToString());
        ServiceManager.Instance.FirebaseLogEvent("RateLate");
        Hide();
    }

    public void DontShow() {
        AudioManager.Instance.PlayUI(1);
        Saving.setData(Saving.Player.info, "rate", "10");
        ServiceManager.Instance.FirebaseLogEvent("RateNo");
        Hide();
    }

    public void GoRate() {
        AudioManager.Instance.PlayUI(2);
        Saving.setData(Saving.Player.info, "rate", "20");
        ServiceManager.Instance.FirebaseLogEvent("RateYes");
        Application.OpenURL(app_link);
        Hide();
    }

}
