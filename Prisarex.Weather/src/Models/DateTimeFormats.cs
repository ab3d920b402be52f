namespace Prisarex.Weather.Models;

/// <summary>
/// Which parts of a date and time CultureDateTimeHelper writes.
/// </summary>
public enum DateTimeFormats
{
    DateAndTime,
    DateOnly,
    DateOnlyNoYear,
    TimeOnly
}
