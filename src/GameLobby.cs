/*
 * Runs the pre-game lobby. Show refreshes lives and gifts, may open a reminder to buy a life that
 * disables Begin, and sets the buy buttons. AddLive and AddLiveAdDone add lives, close the
 * reminder and count it in the helpLife preference. Begin and ToMenu leave the lobby. A
 * non-interactable Begin button is what marks the reminder as open.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLobby : MonoBehaviour
{
    public static GameLobby Instance { get; private set; }

    [SerializeField]
    private GameObject but_live, but_live_ad;
    [SerializeField]
    private Animator anim_lives, anim_buttons;
    [SerializeField]
    private Button but_begin;

    private Animator anim_butBegin;

    private void Awake()
    {
        Instance = this;
        anim_butBegin = but_begin.GetComponent<Animator>();
    }

    public void Show()
    {
        // lives update
        LivesManager.UpdateLives();
        // When the count is 0, IncreaseLive is called before the counter is drawn.
        if (LivesManager.lives == 0)
        {
            LivesManager.IncreaseLive();
        }
        LivesUI_lobby.UpdateLives();

        // help live reminder
        if (PlayerPrefs.GetInt("helpLife") < 2 && 
            CoinsManager.gifts >= intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "live")))
        {
            MenuHelp.ShowLifeHelp();
            but_begin.interactable = false;
            anim_butBegin.Play("Disabled");
        }

        CoinsManager.UpdateGiftsUI(CoinsManager.giftsID.ingameLobby);
        CameraManager.Instance.activateCutScene("Lobby");
        UpdateLiveButtons();

        UIManager.ShowUI(UIManager.id.inGameLobby);
    }

    private void Hide()
    {
        UIManager.HideUI(UIManager.id.inGameLobby);
    }

    private void UpdateLiveButtons()
    {
        // At or above livesBUY neither buy button shows. Below it, the ad button always shows, and
        // the gift button shows only when gifts cover the live price.
        if (LivesManager.lives >= LivesManager.livesBUY)
        {
            but_live.SetActive(false);
            but_live_ad.SetActive(false);
            anim_lives.Play("full", -1, 0f);
        }
        else
        {
            anim_lives.Play("stay", -1, 0f);
            // buttons for buying live
            if (CoinsManager.gifts < intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "live")))
            {
                but_live.SetActive(false);
                but_live_ad.SetActive(true);
                anim_buttons.Play("ad", -1, 0f);
            }
            else
            {
                but_live.SetActive(true);
                but_live_ad.SetActive(true);
                anim_buttons.Play("normal", -1, 0f);
            }
        }

    }

    public void AddLive()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        CoinsManager.DeductGifts(intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "live")));

        LivesManager.IncreaseLive();
        LivesUI_lobby.UpdateLives();
        UpdateLiveButtons();

        // help live reminder
        if (!but_begin.interactable)
        {
            MenuHelp.Hide();
            PlayerPrefs.SetInt("helpLife", PlayerPrefs.GetInt("helpLife") + 1);
            but_begin.interactable = true;
            anim_butBegin.Play("Normal");
        }
    }

    public void AddLiveAd()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        AdsManager.Instance.ShowRewardedAD(4); // restart live adGroupID
    }

    public void AddLiveAdDone()
    {
        LivesManager.RestoreLives();
        LivesUI_lobby.UpdateLives();
        UpdateLiveButtons();

        // help live reminder
        if (!but_begin.interactable)
        {
            MenuHelp.Hide();
            PlayerPrefs.SetInt("helpLife", PlayerPrefs.GetInt("helpLife") + 1);
            but_begin.interactable = true;
            anim_butBegin.Play("Normal");
        }
    }

    public void Begin()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        Hide();
        IngameFlow.Instance.Begin();

        // help live reminder
        if (LivesManager.lives == 1 && !PlayerPrefs.HasKey("helpLifeCheck"))
        {
            PlayerPrefs.SetInt("helpLife", PlayerPrefs.GetInt("helpLife") - 1); // revert bonus
            PlayerPrefs.SetInt("helpLifeCheck", 1); // check life
        }
    }

    public void ToMenu()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        Hide();
        MusicManager.Instance.ChangeMusic(0);
        AdsManager.Instance.StartSimpleAD();

        // help live reminder
        if (!but_begin.interactable)
        {
            MenuHelp.Hide();
            but_begin.interactable = true;
            anim_butBegin.Play("Normal");
        }
    }
}
