/*
 * Draws random chest rewards without repeats: one of ten equipment details, or one unowned piece
 * from the sledge or animal skin groups. Start loads from Saving which details are at level "20"
 * and which skin digits are still '0'. After that the static state changes only in memory as
 * rewards are drawn, so GetAvailableDetailsID and GetAvailableSkinID depend on Start having run.
 * Awake must size the skin arrays before SyncAllSkins fills them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestReward : MonoBehaviour
{
    #region Skin Struct
    /// <summary>
    /// id1 is the skin index and id2 the digit that was turned from '0' to '1'. type is 0 for
    /// sledge, 1 for animal, and 2 when nothing was left.
    /// </summary>
    public struct skinData
    {
        public int id1;
        public int id2;
        public int type;
    }
    #endregion

    /// <summary>
    /// True for details already maxed, or already handed out since the last refresh.
    /// </summary>
    private static bool[] detailsTaken = new bool[10];
    private static string[][] skins = new string[2][]; // 0 - sledge, 1 - animals
    /// <summary>
    /// lockedSkin holds, per group, the index of the first all-zero skin string and bounds random
    /// draws. isSkinFull is true when no '0' remains in the group.
    /// </summary>
    private static int[] lockedSkin = new int[2];
    private static bool[] isSkinFull = new bool[2];
    /// <summary>
    /// Scratch values shared by the static pickers.
    /// </summary>
    private static int tempID;
    private static int tempInt;
    private static int addVal;

    private static int availableDetailsCount;
    private static bool isDetailsFull;

    #region Getters
    public static int AvailableDetailsCount
    {
        get { return availableDetailsCount; }
    }
    /// <summary>
    /// True while at least one of the two skin groups still has a '0' digit.
    /// </summary>
    public static bool AvailableSkins
    {
        get
        {
            if (isSkinFull[0] && isSkinFull[1])
            {
                return false;
            }
            return true;
        }
    }
    #endregion

    private void Awake()
    {
        skins[0] = new string[12];
        skins[1] = new string[7];
    }

    private void Start()
    {
        UpdateAllDetails();
        SyncAllSkins();
        enabled = false;
    }

    #region Details
    private static void UpdateAllDetails()
    {
        // Starts at 10 and loses one for each detail whose saved level is "20"; for example, three
        // maxed details leave 7.
        availableDetailsCount = 10;
        for (int i = 0; i < detailsTaken.Length; i++)
        {
            UpdateDetailsID(i);
        }
    }

    /// <summary>
    /// id must be 0–9. The slot is marked taken, and availableDetailsCount drops, when its saved
    /// level is "20".
    /// </summary>
    public static void UpdateDetailsID(int id)
    {
        detailsTaken[id] = false;
        if (Saving.getData(Saving.Player.equipLvls, "eq" + id) == "20")
        {
            detailsTaken[id] = true;
            availableDetailsCount--;
        }
    }

    public static int GetAvailableDetailsID()
    {
        // 10 is one past the last index and means no detail can be given.
        if (availableDetailsCount <= 0)
        {
            return 10;
        }

        // Every slot being taken while the count is still positive means the session's draws used
        // them all; reloading from saved levels frees the slots that are not maxed.
        isDetailsFull = true;
        for (int i = 0; i < detailsTaken.Length; i++)
        {
            if (detailsTaken[i] == false)
            {
                isDetailsFull = false;
            }
        }
        if (isDetailsFull)
        {
            UpdateAllDetails();
            if (availableDetailsCount <= 0)
            {
                return 10;
            }
        }

        // The integer Random.Range excludes its upper bound, so this gives 0–9.
        tempID = Random.Range(0, detailsTaken.Length);
        if (detailsTaken[tempID])
        {
            // A taken slot leads to a walk left or right, chosen at random and wrapping 0↔9, until
            // a free slot is found; starting at 9 and moving +1, slot 0 is tried next. The checks
            // above guarantee that a free slot exists, so the loop ends.
            if (Random.Range(0, 2) == 0)
            {
                addVal = -1;
            }
            else
            {
                addVal = 1;
            }

            do
            {
                tempID += addVal;
                if (tempID < 0)
                {
                    tempID = 9;
                }
                if (tempID > 9)
                {
                    tempID = 0;
                }
            } while (detailsTaken[tempID]);            
        }
        // Marking the slot keeps the same detail from being given twice before the next refresh.
        detailsTaken[tempID] = true;

        return tempID;
    }
    #endregion

    #region Skins
    private static void SyncAllSkins()
    {
        for (int i = 0; i < skins.Length; i++)
        {
            for (int j = 0; j < skins[i].Length; j++)
            {
                // Group 0 reads sledgeStat (12 entries) and group 1 reads animStat (7 entries),
                // keyed by NumberFormat.GetDouble(j).
                if (i == 0)
                {
                    skins[i][j] = Saving.getData(Saving.Player.sledgeStat, NumberFormat.GetDouble(j));
                }
                else
                {
                    skins[i][j] = Saving.getData(Saving.Player.animStat, NumberFormat.GetDouble(j));
                }
            }
            UpdateSkin(i);
        }
    }

    private static void UpdateSkin(int skinType)
    {
        // The group counts as full until some string is found that contains a '0'.
        isSkinFull[skinType] = true;
        lockedSkin[skinType] = skins[skinType].Length;
        for (int i = 0; i < skins[skinType].Length; i++)
        {
            if (isSkinFull[skinType] && skins[skinType][i].Contains("0"))
            {
                isSkinFull[skinType] = false;
            }
            // Only the first all-zero string sets lockedSkin, because afterwards it no longer
            // equals the length. For "2000000", "1000000", "0000000" the result is 2.
            if (skins[skinType][i] == new string('0', skins[skinType][i].Length) && lockedSkin[skinType] == skins[skinType].Length)
            {
                lockedSkin[skinType] = i;
            }

        }
        // With no all-zero string, the bound falls back to the last index so that draws stay in
        // range.
        if (lockedSkin[skinType] == skins[skinType].Length)
        {
            lockedSkin[skinType]--;
        }
    }

    public static skinData GetAvailableSkinID()
    {
        // Group 0 or 1 is picked at random. A full group switches the pick to the other one, and
        // type 2 comes back when both are full.
        tempInt = Random.Range(0, 2);
        if (isSkinFull[tempInt])
        {
            if (tempInt == 0)
            {
                tempInt = 1;
            }
            else
            {
                tempInt = 0;
            }
            if (isSkinFull[tempInt])
            {
                return new skinData
                {
                    id1 = 0, // nothing
                    id2 = 0, // nothing
                    type = 2 // nothing
                };
            }
        }

        // The draw covers 0..lockedSkin inclusive, then scans forward with wrap-around to a string
        // that still has a '0'. With lockedSkin 2 and a draw of 1, a full skin 1 moves the pick to
        // skin 2.
        tempID = Random.Range(0, lockedSkin[tempInt] + 1);
        while (!skins[tempInt][tempID].Contains("0"))
        {
            tempID++;
            if (tempID >= skins[tempInt].Length)
            {
                tempID = 0;
            }
        }

        skinData skinreward;

        skinreward.id1 = tempID;
        // id2 is the first '0' in that string. Overwriting it with '1' marks the piece as owned,
        // in this array only.
        skinreward.id2 = skins[tempInt][tempID].IndexOf("0", System.StringComparison.OrdinalIgnoreCase);
        skinreward.type = tempInt;
        skins[tempInt][tempID] = skins[tempInt][tempID].Remove(skinreward.id2, 1).Insert(skinreward.id2, "1");
        // isSkinFull and lockedSkin are recomputed so that the next draw sees the change.
        UpdateSkin(skinreward.type);

        return skinreward;
    }
#endregion
}
