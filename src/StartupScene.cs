/*
 * Chooses the first scene at launch. Load compares the agreement version the player accepted with
 * the current one. If they differ, it hides the logo, shows the load screen and the agreement, and
 * Continue later shows the logo and runs Load again. If they match, it initializes services and
 * loads the training level while the saved intro counter is below 2, and the menu scene once it
 * reaches 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartupScene : MonoBehaviour
{
    [SerializeField] private Image img_gameLogo;

    public static StartupScene Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Load();
    }

    public void Continue()
    {
        img_gameLogo.enabled = true;
        Load();
    }

    private void Load()
    {
        //Agreement
        if (Saving.getData(Saving.Player.settings, "agreeVer") != Saving.getData(Saving.Static.info, "agreeVer"))
        {
            img_gameLogo.enabled = false;
            UIManager.ShowUI(UIManager.id.loadScreen);
            MusicManager.Instance.ChangeMusic(0);
            MenuAgreement.Instance.Show(true);
        }
        else
        {
            ServiceManager.Instance.InitializeServices();

            //Intro
            if (intParse.ParseFast(Saving.getData(Saving.Player.info, "intro")) < 2)
            {
                ScenesManager.Instance.loadScene("lvl_training");
            }
            else
            {
                MusicManager.Instance.ChangeMusic(0);
                ScenesManager.Instance.loadScene("menu_scene");
            }
        }
    }
}
