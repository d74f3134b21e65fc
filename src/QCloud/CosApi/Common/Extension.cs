/*
 * Extends DateTime with ToUnixTime, which returns milliseconds rather than seconds since
 * 1970-01-01, with the epoch taken in local time and the result rounded away from zero; Sign
 * divides it by 1000.
 */
using System;

namespace QCloud.CosApi.Common
{
    public static class Extension
    {
        public static Int64 ToUnixTime(this DateTime nowTime)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            return (Int64)Math.Round((nowTime - dtStart).TotalMilliseconds, MidpointRounding.AwayFromZero);
        }
    }
}
