namespace Prisarex.Weather.Helpers;

/// <summary>
/// Converts this machine's clock to the wall-clock time of a location's time zone (an IANA or
/// Windows identifier, as the forecast reports it).
/// </summary>
public static class TimeZoneHelper
{
    /// <summary>
    /// Machine local time to the zone's time; an unknown zone leaves the time as it is.
    /// </summary>
    public static DateTime ConvertFromTimezone(DateTime localTime, string timezone) =>
        TryFind(timezone, out var zone)
            ? TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(localTime, DateTimeKind.Unspecified), TimeZoneInfo.Local, zone)
            : localTime;

    /// <summary>
    /// UTC time to the zone's time; an unknown zone leaves the time as it is.
    /// </summary>
    public static DateTime ConvertFromTimezoneUtc(DateTime utcTime, string timezone) =>
        TryFind(timezone, out var zone)
            ? TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcTime, DateTimeKind.Utc), zone)
            : utcTime;

    private static bool TryFind(string timezone, out TimeZoneInfo zone)
    {
        zone = TimeZoneInfo.Utc;
        return !string.IsNullOrWhiteSpace(timezone) && TimeZoneInfo.TryFindSystemTimeZoneById(timezone, out zone!);
    }
}
