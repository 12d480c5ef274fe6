// SKELETON: to be replaced
using UnityEngine;
public class LivesManager : MonoBehaviour
{
    public static int lives, livesBUY, livesMAX;
    public static Sprite[] livesSprite;
    public static void BreakLive() { }
    public static void DeductLive() { }
    public static void IncreaseLive() { }
    public static void RestoreLives() { }
    public static void UpdateLives() { }
    public static void UpdateLivesBUY() { }
}
