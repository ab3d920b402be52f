using System;
using System.Globalization;

using SkiaSharp;

using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation;

namespace Prisarex.Weather.Helpers;

/// <summary>
/// Formats dates and times for display; ar-SA is special-cased so it shows Gregorian digits in
/// day/month/year order.
/// </summary>
public static class CultureDateTimeHelper
{
    /// <summary>
    /// Matched case-insensitively against CultureInfo.Name, so only the exact Saudi Arabic culture
    /// is affected.
    /// </summary>
    private const string Arabic = "ar-SA";

    /// <summary>
    /// Formats a <see cref="DateTime"/> for display based on the selected culture and format type.
    /// </summary>
    /// <param name="dateTime">The value to format.</param>
    /// <param name="formatType">The output format. Any other value uses the culture's default format.</param>
    /// <param name="culture">The culture used for formatting.</param>
    /// <param name="timeFormat">The 12-hour or 24-hour time format.</param>
    /// <returns>A locale-aware display string.</returns>
    public static string FormatDateTime(
        DateTime dateTime,
        DateTimeFormats? formatType,
        CultureInfo culture, TimeFormatUnits timeFormat)
    {
        return formatType switch
        {
            DateTimeFormats.DateOnly => FormatDate(dateTime, culture, false),
            DateTimeFormats.DateOnlyNoYear => FormatDate(dateTime, culture, true),
            DateTimeFormats.TimeOnly => FormatTime(dateTime, culture, timeFormat),
            DateTimeFormats.DateAndTime => FormatDateAndTime(dateTime, culture, timeFormat),
            _ => dateTime.ToString(culture)
        };
    }
    /// <summary>
    /// Returns a clone for ar-SA so the shared culture's calendar is never changed; every other
    /// culture is returned as is.
    /// </summary>
    public static CultureInfo GetDisplayCulture(CultureInfo culture)
    {
        if (!string.Equals(culture.Name, Arabic, StringComparison.OrdinalIgnoreCase))
        {
            return culture;
        }

        var clonedCulture = (CultureInfo)culture.Clone();
        clonedCulture.DateTimeFormat.Calendar = new GregorianCalendar(GregorianCalendarTypes.Localized);

        return clonedCulture;
    }

    private static string FormatDate(DateTime dateTime, CultureInfo culture, bool excludeYear = false)
    {
        string result;
        if (!string.Equals(culture.Name, Arabic, StringComparison.OrdinalIgnoreCase))
        {
            // Resolve the effective short-date pattern once, then override if excluding year.
            string datePattern = excludeYear ? GetNoYearPattern(culture) : "d";

            if (!culture.TextInfo.IsRightToLeft)
            {
                return dateTime.ToString(datePattern, culture);
            }

            return WrapLeftToRight(dateTime.ToString(datePattern, culture));
        }

        // ar-SA builds the date by hand so it reads day/month/year regardless of the culture's own
        // calendar and pattern.
        result = "";
        var day = dateTime.Day.ToString(culture);
        var month = dateTime.Month.ToString(culture);
        if (excludeYear)
        {
            result = WrapLeftToRight($"{day}/{month}");
        }
        else
        {
            var year = dateTime.Year.ToString(culture);
            result = WrapLeftToRight($"{day}/{month}/{year}");
        }

        return result;
    }

    private static string FormatTime(DateTime dateTime, CultureInfo culture, TimeFormatUnits timeFormat)
    {
        // '12h' = TimeFormatUnits.TwelveHour (enum value 0)
        return timeFormat != TimeFormatUnits.TwelveHour
            ? dateTime.ToString("H:mm", culture)     // 24-hour format
            : dateTime.ToString("h:mm tt", culture); // 12-hour format
    }


    private static string FormatDateAndTime(DateTime dateTime, CultureInfo culture, TimeFormatUnits timeFormat)
    {
        return FormatDate(dateTime, culture, false) + " " + FormatTime(dateTime, culture, timeFormat);
    }

    /// <summary>
    /// Example: "dd/MM/yyyy" becomes "dd/MM/" and is then trimmed to "dd/MM"; "yyyy-MM-dd" becomes
    /// "MM-dd".
    /// </summary>
    private static string GetNoYearPattern(CultureInfo culture)
    {
        // Get the short-date pattern, e.g. "dd/MM/yyyy" or "MM/dd/yyyy"
        var pattern = culture.DateTimeFormat.ShortDatePattern;

        // Remove all year tokens (and any adjacent separators)
        pattern = pattern.Replace("yyyy", "")
                         .Replace("yy", "")
                         .Replace("y", "");

        // Clean up leftover separators: collapse doubles, trim ends
        while (pattern.Contains("//"))
        {
            pattern = pattern.Replace("//", "/");
        }

        while (pattern.Contains("--"))
        {
            pattern = pattern.Replace("--", "-");
        }

        while (pattern.Contains(".."))
        {
            pattern = pattern.Replace("..", ".");
        }

        while (pattern.Contains("  "))
        {
            pattern = pattern.Replace("  ", " ");
        }

        // Separators are trimmed only from the ends; a separator in the middle is kept.
        pattern = pattern.Trim('/', '-', '.', ' ');

        // Fallback if somehow empty
        return string.IsNullOrWhiteSpace(pattern) ? "M/d" : pattern;
    }

    // U+2066 LEFT-TO-RIGHT ISOLATE / U+2069 POP DIRECTIONAL ISOLATE
    // LRI (U+2066) treats content as always LTR
    // Ensures Right-to-Left cultures still display our dates as day first
    private static string WrapLeftToRight(string value) => "\u2066" + value + "\u2069";
}
