using System;

namespace Protocol
{
    public static class UnixTimeCoverter
    {
        public static int ConvertToUnixTime(DateTime dt)
        {
            // 621355968000000000 is the tick count of 1970-01-01 UTC, and 10000000 ticks make one
            // second. The int result overflows after 2038-01-19.
            return (int)((dt.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L);
        }

        /// <summary>
        /// Reintpertet GMT date-time value as a local date-time value.
        /// GMT date-time calculated by adding unix time with 1.1.1970 value.
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime ConvertFromUnixTime(int unixTime)
        {
            // The multiplication is done in long, so it does not overflow for any int value.
            return new DateTime(unixTime * 10000000L + 621355968000000000L, DateTimeKind.Utc).ToLocalTime();   
        }
    }
}
