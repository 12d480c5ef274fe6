using System.Globalization;

/// <summary>
/// Number texts for save keys, labels and stored upgrade values. Every form uses the invariant
/// culture, so the save reads the same on every device.
/// </summary>
public static class NumberFormat
{
    /// <summary>
    /// At least two digits: 0 gives "00", 7 gives "07", 12 gives "12". Save keys such as "00".."18"
    /// are built with it.
    /// </summary>
    public static string GetDouble(int value)
    {
        return value.ToString("00", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Display text of amounts and prices, thousands split by a space: 75000 gives "75 000".
    /// </summary>
    public static string UpdateNumber(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', ' ');
    }

    /// <summary>
    /// Rounded to at most two decimals with trailing zeros dropped and '.' as the separator: 1.25
    /// stays "1.25", 20 gives "20". Values are stored as "a,b" pairs, so ',' must never appear.
    /// </summary>
    public static string GetUpgradeValue(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
