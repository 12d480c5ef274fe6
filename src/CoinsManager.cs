// SKELETON: to be replaced
using UnityEngine;
public class CoinsManager : MonoBehaviour
{
    public enum gemsID { menu, ingameRestart }
    public enum giftsID { menu, menuPlayer, ingame, ingameLobby, ingameResults }
    public enum starsID { menu, menuPlayer }
    public static int gems, gifts, stars, gifts_ingame;
    public static void AddGems(int n) { }
    public static void AddGift() { }
    public static void AddGifts(int n) { }
    public static void DeductGems(int n) { }
    public static void DeductGifts(int n) { }
    public static void DoubleGifts() { }
    public static void UpdateGemsUI(gemsID target) { }
    public static void UpdateGiftsUI(giftsID target) { }
    public static void UpdateGiftsUI(giftsID target, bool isDeduct) { }
    public static void UpdateStarsUI(starsID target) { }
    public static bool VerifyGems(int n) { return false; }
    public static bool VerifyGifts(int n) { return false; }
    public static void resetIngameGifts() { }
    public static void updateGems() { }
    public static void updateStars() { }
}
