// SKELETON: to be replaced
using UnityEngine;
public class ChestsManager : MonoBehaviour
{
    public enum chestType { common, rare, epic, free, task }
    public struct ChestData
    {
        public int id;
        public chestType type;
        public ulong startTime;
        public bool adAvailable;
        public bool timeFinished;
    }
    public static void AddChest(ChestData chest) { }
    public static int AvailableChestID() { return 9; }
    public static bool ChestAvailable(int id) { return false; }
    public static bool ChestRunning() { return false; }
    public static void FinishTimer(int id) { }
    public static ChestData GetChest(int id) { return default(ChestData); }
    public static void RemoveChest(int id) { }
    public static bool SetTimer(int id) { return false; }
}
