namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the United States Air Quality Index (AQI) NO₂ sub-index levels.
/// Displays message for NO₂ levels.
/// </summary>
public enum US_NO2Level
{
    /// <summary>
    /// Values are ascending upper limits; a reading of 200 falls between 100 and 360, so it is
    /// UnhealthySensitive.
    /// </summary>
    Good = 53,
    Moderate = 100,
    UnhealthySensitive = 360,
    Unhealthy = 649,
    VeryUnhealthy = 1249,
    Hazardous = 2049
}
