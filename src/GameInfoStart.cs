/*
 * Shows the start-of-run banner. UpdateInfo sets the difficulty stars and the type sprite from
 * GameInfo. ShowGameInfo plays the show animation and hides it after 5 seconds; on a mode's first
 * run it also opens that mode's help. Per-mode seen flags live in the saved help string.
 */
using UnityEngine;

public class GameInfoStart : MonoBehaviour
{
    public static GameInfoStart Instance { get; private set; }

    [SerializeField]
    private SpriteRenderer[] difficulty;
    [SerializeField]
    private SpriteRenderer game_type;

    private static Animator anim;

    private string helpFull;
    private int helpID;

    private void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
        helpFull = Saving.getData(Saving.Player.info, "help");
    }

    public void UpdateInfo()
    {
        for (int a = 0; a < difficulty.Length; a++)
        {
            difficulty[a].sprite = GameInfo.Instance.GetSprStar(a);
            // A null star sprite disables that renderer rather than drawing it empty.
            if (difficulty[a].sprite == null)
            {
                difficulty[a].enabled = false;
            }
            else
            {
                difficulty[a].enabled = true;
            }
        }

        game_type.sprite = GameInfo.Instance.GetSprGameType();
        enabled = false;
    }

    public void ShowGameInfo()
    {
        if (ScenesManager.CurrentSceneName != "lvl_training")
        {
            anim.enabled = true;
            anim.Play("show", -1, 0f);
            Invoke("HideGameInfo", 5f);

            // help start of game

            if (GameInfo.IsCup)
            {
                // Cup modes use flags offset by 4 from level modes, so cup type 1 checks character
                // 5.
                helpID = GameInfo.Type + 4;
            }
            else
            {
                helpID = GameInfo.Type;
            }

            // A "0" marks help not yet seen: it is flipped to "1" and saved. The help then opens
            // at 6.5 seconds, after the banner has hidden.
            if (helpFull.Substring(helpID, 1) == "0")
            {
                helpFull = helpFull.Remove(helpID, 1).Insert(helpID, "1");
                Saving.setData(Saving.Player.info, "help", helpFull);
                Invoke("ShowGameHelp", 6.5f);
            }
        }
    }

    private void ShowGameHelp()
    {
        CameraManager.Instance.ShowHelpInfo("infoType" + helpID);
    }

    public void HideGameInfo()
    {
        anim.Play("hide", -1, 0f);
    }

    public void DisableAnim()
    {
        anim.enabled = false;
    }
}
