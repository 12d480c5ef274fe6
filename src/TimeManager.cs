// SKELETON: to be replaced
public static class TimeManager
{
    public static ulong OfflineTime { get; private set; }
    public static ulong OnlineTime() { return 0; }
    public static System.DateTime GetNetworkTime() { return default(System.DateTime); }
}
