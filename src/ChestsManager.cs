/// <summary>
/// Chests. Ids 0..2 are the travel slots, kept in the save's chests section under "00".."02" ("n"
/// for an empty slot, else "type,ad,finished,startTime", e.g. "common,1,0,0"). The other ids are
/// built when asked for and never stored: 3 the free shop chest, 4 the rare and 5 the epic shop
/// chest, 6 the cup task chest, 7 the day-4 reward. Values are set in the save only in memory,
/// and callers decide when to save, except for an opened chest's removal.
/// </summary>
public static class ChestsManager
{
    /// <summary>
    /// The names are keys of the save, of the reward and time tables ("ch" + name) and of the
    /// texts (name + "Chest").
    /// </summary>
    public enum chestType { common, rare, epic, free, task }

    public struct ChestData
    {
        public int id;
        public chestType type;
        /// <summary>
        /// Unix seconds when the unlock began; 0 while it has not.
        /// </summary>
        public ulong startTime;
        public bool adAvailable;
        public bool timeFinished;
    }

    private const int slotCount = 3;

    private static string GetSlot(int id)
    {
        return Saving.getData(Saving.Player.chests, NumberFormat.GetDouble(id));
    }

    private static void SetSlot(int id, string value)
    {
        Saving.setData(Saving.Player.chests, NumberFormat.GetDouble(id), value);
    }

    public static ChestData GetChest(int id)
    {
        ChestData chest = new ChestData();
        chest.id = id;
        switch (id)
        {
            case 3:
            case 7:
                chest.type = chestType.free;
                chest.timeFinished = true;
                break;
            case 4:
                chest.type = chestType.rare;
                break;
            case 5:
                chest.type = chestType.epic;
                break;
            case 6:
                chest.type = chestType.task;
                chest.timeFinished = true;
                break;
            default:
                string slot = GetSlot(id);
                if (slot != "n")
                {
                    string[] values = slot.Split(',');
                    chest.type = (chestType)System.Enum.Parse(typeof(chestType), values[0]);
                    chest.adAvailable = values[1] == "1";
                    chest.timeFinished = values[2] == "1";
                    chest.startTime = ulong.Parse(values[3]);
                }
                break;
        }
        return chest;
    }

    /// <summary>
    /// Writes the chest to its slot, chest.id.
    /// </summary>
    public static void AddChest(ChestData chest)
    {
        SetSlot(chest.id, chest.type.ToString() + "," +
            (chest.adAvailable ? "1" : "0") + "," +
            (chest.timeFinished ? "1" : "0") + "," +
            chest.startTime.ToString());
    }

    /// <summary>
    /// Empties a travel slot and saves at once, before the chest's prizes are granted, so a chest
    /// is never opened twice. The other chests are not stored, so nothing happens for them.
    /// </summary>
    public static void RemoveChest(int id)
    {
        if (id < slotCount)
        {
            SetSlot(id, "n");
            Saving.saveData();
        }
    }

    /// <summary>
    /// True when the travel slot holds a chest, whatever its state.
    /// </summary>
    public static bool ChestAvailable(int id)
    {
        return GetSlot(id) != "n";
    }

    /// <summary>
    /// The first empty travel slot, or 9 when all are taken.
    /// </summary>
    public static int AvailableChestID()
    {
        for (int i = 0; i < slotCount; i++)
        {
            if (!ChestAvailable(i))
            {
                return i;
            }
        }
        return 9;
    }

    /// <summary>
    /// True while a travel chest is unlocking; only one may at a time. A chest whose time is known
    /// to be over no longer counts, even before its timer marked it finished.
    /// </summary>
    public static bool ChestRunning()
    {
        ChestData chest;
        for (int i = 0; i < slotCount; i++)
        {
            if (ChestAvailable(i))
            {
                chest = GetChest(i);
                if (chest.startTime != 0 && !chest.timeFinished &&
                    (TimeManager.OfflineTime == 0 || chest.startTime + GetDuration(chest.type) > TimeManager.OfflineTime))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts the unlock at the network time. False when offline, and nothing changes.
    /// </summary>
    public static bool SetTimer(int id)
    {
        ulong onlineTime = TimeManager.OnlineTime();
        if (onlineTime == 0)
        {
            return false;
        }
        ChestData chest = GetChest(id);
        chest.startTime = onlineTime;
        AddChest(chest);
        return true;
    }

    /// <summary>
    /// Marks the chest ready to open once its timer has run out.
    /// </summary>
    public static void FinishTimer(int id)
    {
        ChestData chest = GetChest(id);
        chest.timeFinished = true;
        AddChest(chest);
    }

    private static ulong GetDuration(chestType type)
    {
        return ulong.Parse(Saving.getData(Saving.Static.staticValues, "ch" + type.ToString()));
    }
}
