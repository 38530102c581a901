using System;

namespace FluxCore.Adaptors
{
    /// <summary>Converts between UTC dates and the seconds since 1970 that saved data keeps.</summary>
    public static class TimeUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime SecondsToDateTime(long seconds)
        {
            return Epoch.AddSeconds(seconds);
        }

        public static long DateTimeToSeconds(DateTime dateTime)
        {
            return (long)(dateTime - Epoch).TotalSeconds;
        }
    }
}
