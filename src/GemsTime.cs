/// <summary>
/// Gem price of skipping a chest's remaining wait: one gem per started "gemTime" seconds.
/// </summary>
public static class GemsTime
{
    private static int gemTime;

    /// <summary>
    /// Reads the seconds per gem again (GetGemsPrice reads them once by itself).
    /// </summary>
    public static void UpdateGemTime()
    {
        gemTime = intParse.ParseFast(Saving.getData(Saving.Static.staticValues, "gemTime"));
    }

    /// <summary>
    /// With 900 seconds per gem: 10800 seconds left cost 12 gems, 901 cost 2. No time left (or a
    /// negative count) costs nothing.
    /// </summary>
    public static int GetGemsPrice(int secondsLeft)
    {
        if (secondsLeft <= 0)
        {
            return 0;
        }
        if (gemTime == 0)
        {
            UpdateGemTime();
        }
        if (secondsLeft % gemTime == 0)
        {
            return secondsLeft / gemTime;
        }
        return secondsLeft / gemTime + 1;
    }
}
