using System;
using UnityEngine;

namespace FluxCore.Adaptors
{
    /// <summary>
    /// Server time: the time the server gave at sign-in, moved on by the game's own running clock,
    /// so changing the device clock does not change it. Before any sign-in the device clock is the
    /// starting point.
    /// </summary>
    public static class Timestamp
    {
        private static DateTime _syncedTime = DateTime.UtcNow;
        private static float _syncedRealtime;

        /// <summary>Takes the server's answer as the current time.</summary>
        public static void Sync(DateTime serverTime)
        {
            _syncedTime = serverTime;
            _syncedRealtime = Time.realtimeSinceStartup;
        }

        public static DateTime GetServerDateTime()
        {
            return _syncedTime.AddSeconds(Time.realtimeSinceStartup - _syncedRealtime);
        }

        /// <summary>Server time in whole seconds since 1970.</summary>
        public static long GetServerTimeInSeconds()
        {
            return TimeUtils.DateTimeToSeconds(GetServerDateTime());
        }
    }
}
