namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the United States Air Quality Index (AQI) SO₂ sub-index levels.
/// Displays message for SO₂ levels.
/// </summary>
public enum US_SO2Level
{
    /// <summary>
    /// Values are ascending upper limits; a reading of 150 falls under 199, so it is Moderate.
    /// </summary>
    Good = 93,
    Moderate = 199,
    UnhealthySensitive = 494,
    Unhealthy = 808,
    VeryUnhealthy = 1607,
    Hazardous = 2671
}
