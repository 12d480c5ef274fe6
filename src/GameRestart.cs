/*
 * Runs the restart choice screen. Show compares gems with the restart-at-point price to pick the
 * button layout. RestartStart, a paid RestartPoint or an ad-rewarded RestartPointAdDone hand off
 * to IngameFlow. Back returns to pause or to results, depending on the saved "rest" flag.
 */
using UnityEngine;

public class GameRestart : MonoBehaviour
{
    public static GameRestart Instance { get; private set; }

    [SerializeField]
    private GameObject but_restart;
    [SerializeField]
    private Animator anim_buts;

    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        CoinsManager.updateGems();
        CoinsManager.UpdateGemsUI(CoinsManager.gemsID.ingameRestart);

        // check if enough gems
        if (CoinsManager.gems < intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "restPnt")))
        {
            but_restart.SetActive(false);
            anim_buts.Play("ad", -1, 0f);
        }
        else
        {
            but_restart.SetActive(true);
            anim_buts.Play("normal", -1, 0f);
        }
        UIManager.ShowUI(UIManager.id.inGameRestart);
    }

    public void Back()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        UIManager.HideUI(UIManager.id.inGameRestart);

        // GamePause.Restart writes "0"; any other value sends the player back to the results
        // screen.
        if (Saving.getData("rest") == "0") // return to pause menu
        {
            GamePause.ShowFromRestart();
        }
        else // return to game results
        {
            GameResults.Instance.ShowFromRestart();
        }
    }

    public void RestartStart()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        UIManager.HideUI(UIManager.id.inGameRestart);
        IngameFlow.Instance.RestartStart();
    }

    public void RestartPoint()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        // Gems are deducted before the restart; the button is shown only when Show found enough
        // gems.
        CoinsManager.DeductGems(intParse.ParseFast(Saving.getData(Saving.Static.itemsCost, "restPnt")));
        CoinsManager.UpdateGemsUI(CoinsManager.gemsID.ingameRestart);

        UIManager.HideUI(UIManager.id.inGameRestart);
        IngameFlow.Instance.RestartAction();
    }

    public void RestartPointAd()
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);

        AdsManager.Instance.ShowRewardedAD(3); // restart point
    }

    /// <summary>
    /// Same hand-off as RestartPoint, but without charging gems or playing the button sound.
    /// </summary>
    public static void RestartPointAdDone()
    {
        UIManager.HideUI(UIManager.id.inGameRestart);
        IngameFlow.Instance.RestartAction();
    }
}
