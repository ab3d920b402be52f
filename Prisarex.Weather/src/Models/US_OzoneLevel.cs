namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the United States Air Quality Index (AQI) Ozone sub-index levels.
/// Displays message for Ozone levels.
/// </summary>
public enum US_OzoneLevel
{
    /// <summary>
    /// Values are ascending upper limits; a reading above Hazardous's 1204 exceeds every band.
    /// </summary>
    Good = 108,
    Moderate = 140,
    UnhealthySensitive = 327,
    Unhealthy = 406,
    VeryUnhealthy = 805,
    Hazardous = 1204
}
