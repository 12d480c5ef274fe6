/*
 * Drives the consent screens: the first-run agreement and a settings panel that shows and toggles
 * consent per service. Consent is kept as a "gdpr" string in player settings, where character 0
 * holds the analytics choice and character 1 the other service's choice, each '1' or '0'.
 * ShowPolicyDetails sets isFirebase to pick which service the later PolicyYes, PolicyNo and
 * Privacy calls act on, so it has to run before them. UpdateAgreementInfo repaints four yes/no
 * icon rows from that string, a fetched opt-out status and the login state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Analytics;

public class MenuAgreement : MonoBehaviour {

    public static MenuAgreement Instance {get; private set;}

    /// <summary>
    /// Paired arrays indexed by row. Rows 0 and 2 follow gdpr characters 0 and 1, row 1 follows the
    /// fetched opt-out status and row 3 the login state. Each row enables exactly one icon of its
    /// pair.
    /// </summary>
    [SerializeField] private Image[] img_agreeYes;
    [SerializeField] private Image[] img_agreeNo;

    private bool age;
    private bool agree;

    private string tempString;

    private const string terms = "https://docs.example/terms-of-use";
    private const string privacy = "https://docs.example/privacy-policy";
    private const string services = "https://policies.google.com/privacy";
    private const string facebook = "https://www.facebook.com/about/privacy/update";

    /// <summary>
    /// Set only by ShowPolicyDetails and false until then. True selects character 0 and the privacy
    /// policy link, false selects character 1 and the other service's link.
    /// </summary>
    private bool isFirebase;

    [SerializeField] private TextMeshProUGUI text_service;
    [SerializeField] private TextMeshProUGUI text_gameService;

    void Awake(){
        Instance = this;
        text_gameService.text = "Google Play Games";
    }

    /// <summary>
    /// The first-run screen is shown as is, while the settings panel repaints its icons before it
    /// opens.
    /// </summary>
    public void Show(bool isStart){
        if (isStart){
            UIManager.ShowUI(UIManager.id.menuAgreement);
        }else{
            UpdateAgreementInfo();
            UIManager.ShowUI(UIManager.id.menuSettingsAgree);
        }
    }

    public void UpdateAgreementInfo(){
        tempString = Saving.getData(Saving.Player.settings, "gdpr");

        // Both characters are indexed without a length check, so the stored value must have at
        // least two characters, as the "11" written by ApplyAgreement does.
        if (tempString[0] == '1'){
            img_agreeYes[0].enabled = true;
            img_agreeNo[0].enabled = false;
        }else{
            img_agreeYes[0].enabled = false;
            img_agreeNo[0].enabled = true;
        }

        // Row 1 is only set once OnOptOutStatus runs with the result, so for a moment it can show
        // its old state while the other rows are already current.
        DataPrivacy.FetchOptOutStatus(OnOptOutStatus);

        if (tempString[1] == '1'){
            img_agreeYes[2].enabled = true;
            img_agreeNo[2].enabled = false;
        }else{
            img_agreeYes[2].enabled = false;
            img_agreeNo[2].enabled = true;
        }

        if (ServiceManager.UserLogin){
            img_agreeYes[3].enabled = true;
            img_agreeNo[3].enabled = false;
        }else{
            img_agreeYes[3].enabled = false;
            img_agreeNo[3].enabled = true;
        }
    }
    private void OnOptOutStatus(bool optOut){

        if (optOut){
            img_agreeYes[1].enabled = false;
            img_agreeNo[1].enabled = true;
            Debug.Log("Player has opted-out of personal data collection.");
        }else{
            img_agreeYes[1].enabled = true;
            img_agreeNo[1].enabled = false;
        }
    }

    public void ShowPolicyDetails(bool term){
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        if (term){
            isFirebase = true;
            text_service.text = Localization.GetString("Analytics");
        }else{
            isFirebase = false;
            text_service.text = "Facebook";
        }
        UIManager.ShowUI(UIManager.id.menuSettingsPolicy);
    }
    public void ClosePolicyDetails(){
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuSettingsPolicy);
    }
    public void PolicyYes(){
        AudioManager.Instance.PlayUI(2);

        if (isFirebase){
            // Remove then Insert replaces a single character: "01" becomes "1" and then "11", and
            // character 1 is left unchanged.
            Saving.setData(Saving.Player.settings, "gdpr", Saving.getData(Saving.Player.settings, "gdpr").Remove(0,1).Insert(0,"1"));
            UpdateAgreementInfo();
        }else{
            // Changing character 1 opens the restart panel instead of repainting the icons, so
            // rows 0 to 3 keep showing their previous state.
            Saving.setData(Saving.Player.settings, "gdpr", Saving.getData(Saving.Player.settings, "gdpr").Remove(1,1).Insert(1,"1"));
            UIManager.ShowUI(UIManager.id.menuSettingsRestart);
        }
        UIManager.HideUI(UIManager.id.menuSettingsPolicy);
    }
    public void PolicyNo(){
        AudioManager.Instance.PlayUI(1);

        if (isFirebase){
            // The opt-out event is logged before the flag is written.
            ServiceManager.Instance.FirebaseLogEvent("Off_Firebase");
            Saving.setData(Saving.Player.settings, "gdpr", Saving.getData(Saving.Player.settings, "gdpr").Remove(0,1).Insert(0,"0"));
            UpdateAgreementInfo();
        }else{
            ServiceManager.Instance.FirebaseLogEvent("Off_FB");
            Saving.setData(Saving.Player.settings, "gdpr", Saving.getData(Saving.Player.settings, "gdpr").Remove(1,1).Insert(1,"0"));
            UIManager.ShowUI(UIManager.id.menuSettingsRestart);
        }
        UIManager.HideUI(UIManager.id.menuSettingsPolicy);
    }
    public void Privacy(){
        if (isFirebase){
            PrivacyPolicy();
        }else{
            PrivacyFacebook();
        }
    }

    public void HideRestart(){
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuSettingsRestart);
    }
    public void Hide(){
        AudioManager.Instance.PlayUI(1);
        UIManager.HideUI(UIManager.id.menuSettingsAgree);
    }

    public void ApplyAgreement(){
        AudioManager.Instance.PlayUI(2);
        UIManager.HideUI(UIManager.id.menuAgreement);
        // Copies the current agreement version from the static data into player settings and
        // records consent to both services before startup goes on.
        Saving.setData(Saving.Player.settings, "agreeVer", Saving.getData(Saving.Static.info, "agreeVer"));
        Saving.setData(Saving.Player.settings, "gdpr", "11");

        StartupScene.Instance.Continue();
    }

    public void TemrsOfUse(){
        AudioManager.Instance.PlayUI(2);
        Application.OpenURL(terms);
    }
    public void PrivacyPolicy(){
        AudioManager.Instance.PlayUI(2);
        Application.OpenURL(privacy);
    }
    public void PrivacyFacebook(){
        AudioManager.Instance.PlayUI(2);
        Application.OpenURL(facebook);
    }
    public void ServicePolicy(){
        AudioManager.Instance.PlayUI(2);
        Application.OpenURL(services);
    }
}
