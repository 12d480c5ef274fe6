using System;
using Services;
using UnityEngine;

/// <summary>
/// Time from the network, in unix seconds, for chest and task timers. OnlineTime asks the network
/// now; OfflineTime goes on from the last answer with the device's running time, so screens can
/// count without asking again.
/// </summary>
public static class TimeManager
{
    private static bool isAsked;
    private static ulong syncTime;
    private static float syncRealtime;

    /// <summary>
    /// The last network time plus the real time passed since; 0 while no answer came yet. The
    /// first read asks the network once.
    /// </summary>
    public static ulong OfflineTime
    {
        get
        {
            if (!isAsked)
            {
                OnlineTime();
            }
            if (syncTime == 0)
            {
                return 0;
            }
            return syncTime + (ulong)(Time.realtimeSinceStartup - syncRealtime);
        }
    }

    /// <summary>
    /// The current time in unix seconds, or 0 when offline. An answer also sets OfflineTime again.
    /// </summary>
    public static ulong OnlineTime()
    {
        isAsked = true;
        DateTime now = NetworkTime.UtcNow();
        if (now.Ticks == 0)
        {
            return 0;
        }
        syncTime = (ulong)new DateTimeOffset(now, TimeSpan.Zero).ToUnixTimeSeconds();
        syncRealtime = Time.realtimeSinceStartup;
        return syncTime;
    }

    /// <summary>
    /// The current local date and time from the network, for calendar days; Ticks 0 when offline.
    /// </summary>
    public static DateTime GetNetworkTime()
    {
        DateTime now = NetworkTime.UtcNow();
        if (now.Ticks == 0)
        {
            return now;
        }
        return now.ToLocalTime();
    }
}
