using UnityEngine;

public class MenuPlayer : MonoBehaviour
{
    [SerializeField]
    private Animator anim_butPlayer, anim_butSkin;
    [SerializeField]
    private UnityEngine.UI.Button but_start, but_skin;

    public static MenuPlayer Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        enabled = false;
    }

    // ===== Show =====
    public void Show()
    {
        UIManager.ShowUI(UIManager.id.menuPlayer);
        CoinsManager.UpdateGiftsUI(CoinsManager.giftsID.menuPlayer);
        CoinsManager.UpdateStarsUI(CoinsManager.starsID.menuPlayer);
        UpdateWindowSelection();
    }

    // ===== Selections =====
    private void UpdateWindowSelection()
    {
        if (Saving.getData("plMenu") == "0")
        {
            anim_butPlayer.SetTrigger("Normal");
            anim_butPlayer.SetBool("active", true);
            anim_butSkin.SetTrigger("Normal");
            anim_butSkin.SetBool("active", false);
            MenuPlayerEquip.Instance.Show();
        }
        else
        {
            anim_butPlayer.SetTrigger("Normal");
            anim_butPlayer.SetBool("active", false);
            anim_butSkin.SetTrigger("Normal");
            anim_butSkin.SetBool("active", true);
            MenuPlayerSkin.Instance.Show();
        }

    }

    // ===== Begin =====
    public void Begin()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        MusicManager.Instance.ChangeMusic(1);
        Hide();
        AchieveManager.Instance.SaveAchievementsStatus();

        Saving.setData(Saving.Player.info, "adsIndex", (intParse.ParseFast(Saving.getData(Saving.Player.info, "adsIndex")) + 1).ToString());

        if (Saving.getData("lvl") == "n")
        {
            ScenesManager.Instance.loadScene("cup_" + Saving.getData("cup").Substring(0, 1));
        }
        else
            ScenesManager.Instance.loadScene("lvl_" + Saving.getData("lvl").Substring(0, 2));
        Saving.saveData();
    }
    // ===== Selections =====
    public void SelectPlayer()
    {
        MenuPlayerSkin.Instance.Hide();
        Saving.setData("plMenu", "0");
        UpdateWindowSelection();

    }
    public void SelectSkin()
    {
        MenuPlayerEquip.Instance.Hide();
        Saving.setData("plMenu", "1");
        UpdateWindowSelection();
    }

    // ===== Hide =====
    public void Hide()
    {
        UIManager.HideUI(UIManager.id.menuPlayer);
        UIManager.HideUI(UIManager.id.menuPlayerDetails);
        UIManager.HideUI(UIManager.id.menuPlayerSkin);
        MenuHelp.Hide();
    }

    // ===== Back =====
    public void Back()
    {
        AudioManager.Instance.PlayUI(1);
        Hide();
        CameraManager.Instance.activateCutScene("MenuMain" + Random.Range(1, 3).ToString());
        if (Saving.getData(Saving.Player.info, "menu") == "0")
            MenuTravelLevel.Instance.Show(true);
        else
            MenuCupLevel.Instance.Show();
    }
    // ===== Button enable / disable =====
    public void DisableStartButton()
    {
        but_start.interactable = false;
    }
    public void EnableStartButton()
    {
        but_start.interactable = true;
    }
    public void DisableSkinButton()
    {
        but_skin.interactable = false;
        anim_butSkin.SetTrigger("Disabled");
    }
    public void EnableSkinButton()
    {
        but_skin.interactable = true;
    }
}
