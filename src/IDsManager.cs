// SKELETON: to be replaced
public static class IDsManager
{
    public static string GetBestScoreID(int cupId, int typeId) { return ""; }
    public static string GetTotalScoreID(int cupId, int typeId) { return ""; }
}
