/*
 * Extension helpers for moon timing and time display. GetMoonEnd turns moonset text into an offset
 * from today's midnight, and FormatTime renders such an offset as a clock time in the current
 * display culture.
 */
using System;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Helpers
{
    public static class SunMoonHelper
    {
        public static TimeSpan? GetMoonEnd(this DateTime moonStartDate, string? moonSet)
        {
            var parsed = DateTime.TryParse(moonSet, out var moonSetDate);
            var now = DateTime.Today;
            if (parsed)
            {
                // A moonset earlier than the start belongs to the next day. For a start at 20:00
                // today and moonset text "06:00", the result is 30 hours.
                if (moonStartDate > moonSetDate)
                    moonSetDate = moonSetDate.AddDays(1);
                return moonSetDate - now;
            }
            // Null or unparsable moonset text falls back to 23:59 today.
            var defaultEnd = new DateTime(now.Year, now.Month, now.Day, 23, 59, 00);
            return defaultEnd - now;
        }

        public static string FormatTime(this TimeSpan? time, TimeFormatUnits? timeUnit)
        {
            // A missing time or missing unit shows a placeholder.
            if (!time.HasValue || !timeUnit.HasValue) return "--";
            var dt = DateTime.Today.Add(time.Value);
            var culture = CultureDateTimeHelper.GetDisplayCulture(LocalizationService.Instance.CurrentCulture);
            return CultureDateTimeHelper.FormatDateTime(dt, DateTimeFormats.TimeOnly, culture, timeUnit.Value);
        }
    }
}
