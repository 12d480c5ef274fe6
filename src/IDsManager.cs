/// <summary>
/// Leaderboard ids of the game services, per cup (the cup id digit, 1..9) and game type (1 time,
/// 2 checkpoints, 3 crystals). An unknown combination gives "".
/// </summary>
public static class IDsManager
{
    /// <summary>
    /// Rows are cups 1 to 9 and columns are the game types 1 to 3. GetID subtracts one from both.
    /// </summary>
    private static string[,] bestScoreIDs =
    {
        { "cup1_time_best", "cup1_check_best", "cup1_crystal_best" },
        { "cup2_time_best", "cup2_check_best", "cup2_crystal_best" },
        { "cup3_time_best", "cup3_check_best", "cup3_crystal_best" },
        { "cup4_time_best", "cup4_check_best", "cup4_crystal_best" },
        { "cup5_time_best", "cup5_check_best", "cup5_crystal_best" },
        { "cup6_time_best", "cup6_check_best", "cup6_crystal_best" },
        { "cup7_time_best", "cup7_check_best", "cup7_crystal_best" },
        { "cup8_time_best", "cup8_check_best", "cup8_crystal_best" },
        { "cup9_time_best", "cup9_check_best", "cup9_crystal_best" },
    };

    private static string[,] totalScoreIDs =
    {
        { "cup1_time_total", "cup1_check_total", "cup1_crystal_total" },
        { "cup2_time_total", "cup2_check_total", "cup2_crystal_total" },
        { "cup3_time_total", "cup3_check_total", "cup3_crystal_total" },
        { "cup4_time_total", "cup4_check_total", "cup4_crystal_total" },
        { "cup5_time_total", "cup5_check_total", "cup5_crystal_total" },
        { "cup6_time_total", "cup6_check_total", "cup6_crystal_total" },
        { "cup7_time_total", "cup7_check_total", "cup7_crystal_total" },
        { "cup8_time_total", "cup8_check_total", "cup8_crystal_total" },
        { "cup9_time_total", "cup9_check_total", "cup9_crystal_total" },
    };

    /// <summary>
    /// Reads the best-score table through GetID, with the same rules as GetTotalScoreID.
    /// </summary>
    public static string GetBestScoreID(int cupId, int typeId)
    {
        return GetID(bestScoreIDs, cupId, typeId);
    }

    public static string GetTotalScoreID(int cupId, int typeId)
    {
        return GetID(totalScoreIDs, cupId, typeId);
    }

    /// <summary>
    /// The bounds come from the table passed in, so the checks follow each table's own shape.
    /// </summary>
    private static string GetID(string[,] table, int cupId, int typeId)
    {
        // Both ids are 1-based. A cupId of 0 or 10, or a typeId of 0 or 4, returns string.Empty
        // instead of throwing.
        if (cupId < 1 || cupId > table.GetLength(0) || typeId < 1 || typeId > table.GetLength(1))
        {
            return string.Empty;
        }
        // cupId 2 with typeId 3 reads row 1, column 2: the crystal column of the second cup.
        return table[cupId - 1, typeId - 1];
    }
}
