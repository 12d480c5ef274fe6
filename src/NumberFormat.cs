// SKELETON: to be replaced
public static class NumberFormat
{
    public static string GetDouble(int n) { return n.ToString("00"); }
    public static string GetUpgradeValue(float v) { return v.ToString(); }
    public static string UpdateNumber(int n) { return n.ToString(); }
}
