using UnityEngine;

/// <summary>
/// Lives of the player. lives and livesBUY (the owned cap) live in the save; livesMAX is the number
/// of heart slots from the balance table. The UI is left to the callers. Values are set in the
/// save only in memory: callers decide when to save.
/// </summary>
public class LivesManager : MonoBehaviour
{
    /// <summary>
    /// [0] a full heart, [1] a heart still to refill (between lives and livesBUY).
    /// </summary>
    [SerializeField] private Sprite[] spr_lives;

    public static int lives;
    public static int livesBUY;
    public static int livesMAX;
    public static Sprite[] livesSprite;

    private void Awake()
    {
        livesSprite = spr_lives;
        livesMAX = intParse.ParseFast(Saving.getData(Saving.Static.player, "livesMAX"));
        UpdateLives();
        UpdateLivesBUY();
    }

    public static void UpdateLives()
    {
        lives = intParse.ParseFast(Saving.getData(Saving.Player.player, "lives"));
    }

    public static void UpdateLivesBUY()
    {
        livesBUY = intParse.ParseFast(Saving.getData(Saving.Player.player, "livesBUY"));
    }

    /// <summary>
    /// One life lost to a hazard; never below 0.
    /// </summary>
    public static void DeductLive()
    {
        if (lives > 0)
        {
            lives--;
        }
        SaveLives();
    }

    /// <summary>
    /// A full crash: every life is gone, so the run ends.
    /// </summary>
    public static void BreakLive()
    {
        lives = 0;
        SaveLives();
    }

    /// <summary>
    /// One life more, up to the owned cap.
    /// </summary>
    public static void IncreaseLive()
    {
        if (lives < livesBUY)
        {
            lives++;
        }
        SaveLives();
    }

    /// <summary>
    /// Back to the owned cap.
    /// </summary>
    public static void RestoreLives()
    {
        lives = livesBUY;
        SaveLives();
    }

    private static void SaveLives()
    {
        Saving.setData(Saving.Player.player, "lives", lives.ToString());
    }
}
