namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the United States Air Quality Index (AQI) PM₂.₅ sub-index levels.
/// Displays message for PM₂.₅ levels.
/// </summary>
public enum US_Pm25Level
{
    /// <summary>
    /// Values are ascending upper limits; a reading of 40 exceeds 35, so it is UnhealthySensitive.
    /// </summary>
    Good = 9,
    Moderate = 35,
    UnhealthySensitive = 55,
    Unhealthy = 125,
    VeryUnhealthy = 225,
    Hazardous = 325
}
