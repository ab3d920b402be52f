/*
 * Formats seconds as days:hours:minutes:seconds, each padded to two digits. For example, 93784
 * gives 01:02:03:04, and zero returns the all-zero string directly.
 */
using System;
using System.Globalization;

namespace Prisarex.AstronomyV2.UI.Helpers
{
    public static class DateHelper
    {
        public static string ConvertHms(double value)
        {
            //format is dd:hh:mm:ss
            string ret = "00:00:00:00";
            if (!value.Equals(0))
            {
                var ts = TimeSpan.FromSeconds(value);
                ret = Math.Floor(ts.TotalDays).ToString("00") + ":" + ts.Hours.ToString("00") + ":" +
                      ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            }
            return ret;
        }
    }
}
