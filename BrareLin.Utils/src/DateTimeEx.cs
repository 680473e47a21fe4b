namespace BrareLin.Utils
{
    using System;

    /// <summary>
    /// DateTimeEx 静态类
    /// </summary>
    public static class DateTimeEx
    {
        /// <summary>
        /// Converts a DateTime value to a UNIX timestamp
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long? ToUnixEpochDate(this DateTime? dateTime)
        {
            // A null input passes straight through as null.
            if (!dateTime.HasValue)
                return null;
            return dateTime.Value.ToUnixEpochDate();
        }

        /// <summary>
        /// Converts a DateTime value into a UNIX timestamp
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long ToUnixEpochDate(this DateTime dateTime)
        {
            // Unspecified kind is treated as local time by ToUniversalTime; seconds are rounded
            // half to even, so 1.5 s gives 2 and 2.5 s gives 2.
            return (long)Math.Round(
                (dateTime.ToUniversalTime() -
                 new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero)).TotalSeconds);
        }

        /// <summary>
        /// Converts a UNIX timestamp into a DateTime value
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime ToUnixEpochDate(this long unixTime)
        {
            // The result always has Kind Utc; values beyond the DateTime range make AddSeconds
            // throw.
            var start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return start.AddSeconds(unixTime);
        }

        /// <summary>
        /// Converts a UNIX timestamp into a DateTime value
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime? ToUnixEpochDate(this long? unixTime)
        {
            if (!unixTime.HasValue)
                return null;
            return unixTime.Value.ToUnixEpochDate();
        }
    }

}
