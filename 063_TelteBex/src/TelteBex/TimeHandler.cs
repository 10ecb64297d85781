/*
 * Converts between DateTime and the POS's time_t seconds, counted from a 1970-01-01 epoch whose
 * kind is unspecified, so no time zone shift is applied either way.
 */
using System;

namespace TelteBex
{
    /// <summary>The POS keeps times as time_t: seconds since 1970-01-01, in local time.</summary>
    public static class TimeHandler
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        public static DateTime ConvertToDateTime(long timeT)
        {
            return Epoch.AddSeconds(timeT);
        }

        public static int ConvertDateTimeToTimeT(DateTime time)
        {
            // Fractions of a second are truncated toward zero, so 1970-01-02 00:00:30.9 gives
            // 86430.
            return (int)(time - Epoch).TotalSeconds;
        }

        public static int GetCurrentTimeT()
        {
            return ConvertDateTimeToTimeT(DateTime.Now);
        }
    }
}
