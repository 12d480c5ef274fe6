// SKELETON: to be replaced
public static class GemsTime
{
    public static int GetGemsPrice(int secondsLeft) { return 0; }
    public static void UpdateGemTime() { }
}
