/*
 * Keeps per-session counters for broken objects, picked gifts and flights in static fields.
 * SaveStatData adds each nonzero counter to its saved total and then resets all three.
 */
using UnityEngine;

public class PlayerStat : MonoBehaviour
{
    private static int breakObjects;
    public static int BreakObjects { get { return breakObjects; } set { breakObjects = value; } }
    private static int giftPick;
    public static int GiftPick { get { return giftPick; } set { giftPick = value; } }
    private static int flyCount;
    public static int FlyCount { get { return flyCount; } set { flyCount = value; } }

    public static void SaveStatData()
    {
        if (breakObjects != 0)
        {
            // Adds the stored total before writing back: 3 new breaks on a saved 10 store "13". A
            // zero counter skips both the read and the write.
            breakObjects += intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "breakObj"));
            Saving.setData(Saving.Player.playerStat, "breakObj", breakObjects.ToString());
        }

        if (giftPick != 0)
        {
            giftPick += intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "giftPck"));
            Saving.setData(Saving.Player.playerStat, "giftPck", giftPick.ToString());
        }

        if (flyCount != 0)
        {
            flyCount += intParse.ParseFast(Saving.getData(Saving.Player.playerStat, "fly"));
            Saving.setData(Saving.Player.playerStat, "fly", flyCount.ToString());
        }

        ResetStatData();
    }

    private static void ResetStatData()
    {
        breakObjects = 0;
        giftPick = 0;
        flyCount = 0;
    }
}
