/*
 * Converts an unsigned count of seconds since the Unix epoch into a UTC DateTime by adding it to a
 * fixed epoch value.
 */
using System;

namespace DeviceCommon.Utils
{
    public static class DateTimeUtils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since 1970-01-01 00:00:00 as a DateTime.
        /// </summary>
        public static DateTime FromUnixTime(uint seconds)
        {
            // The result keeps DateTimeKind.Utc, so an input of 60 gives one minute past the epoch
            // in UTC.
            return UnixEpoch.AddSeconds(seconds);
        }
    }
}
