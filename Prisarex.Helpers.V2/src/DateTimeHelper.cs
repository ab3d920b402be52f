/*
 * Formats a seconds count as days:hours:minutes:seconds and converts a DateTime from UTC to the
 * machine's local time zone.
 */
namespace Prisarex.Helpers.V2
{
    public static class DateTimeHelper
    {
        public static string ConvertHms(this double value)
        {
            if (value.Equals(0))
                return "00:00:00:00";

            TimeSpan t = TimeSpan.FromSeconds(value);
            // Whole days come first, then each clock part, so 90061 seconds gives "01:01:01:01".
            return $"{Math.Floor(t.TotalDays):00}:{t.Hours:00}:{t.Minutes:00}:{t.Seconds:00}";
        }

        public static DateTime ConvertTimeZoneToLocal(this DateTime date)
        {
            return TimeZoneInfo.ConvertTime(date, TimeZoneInfo.Utc, TimeZoneInfo.Local);
        }
    }
}
