// Stand-in for the network time service (a time server asked over the internet) that the game's
// TimeManager reads: it answers the machine's clock, or nothing while a test has switched it
// Offline, as with no connection.
using System;

namespace Services
{
    public static class NetworkTime
    {
        /// <summary>
        /// While true, every query fails as with no connection.
        /// </summary>
        public static bool Offline;

        /// <summary>
        /// The current time in UTC, or default(DateTime) (Ticks 0) when offline.
        /// </summary>
        public static DateTime UtcNow()
        {
            if (Offline)
            {
                return default(DateTime);
            }
            return DateTime.UtcNow;
        }
    }
}
