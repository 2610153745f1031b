using System;

namespace EvraLio.Core
{
    #region DateTimeExtensions
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The same date and time, read as local time whatever the kind says.
        /// </summary>
        public static DateTime ToLocalByValues(this DateTime dateTime)
        {
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToEpochMillis(this DateTime dateTime)
        {
            return (dateTime.ToUniversalTime() - DateTime.UnixEpoch).Ticks / TimeSpan.TicksPerMillisecond;
        }
    }
    #endregion
}
