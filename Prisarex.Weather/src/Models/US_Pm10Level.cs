namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the United States Air Quality Index (AQI) PM₁₀ sub-index levels.
/// Displays message for PM₁₀ levels.
/// </summary>
public enum US_Pm10Level
{
    /// <summary>
    /// Values are ascending upper limits; a reading of 100 falls under 154, so it is Moderate.
    /// </summary>
    Good = 54,
    Moderate = 154,
    UnhealthySensitive = 254,
    Unhealthy = 354,
    VeryUnhealthy = 424,
    Hazardous = 604
}
