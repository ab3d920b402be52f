namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the United States Air Quality Index (AQI) CO sub-index levels.
/// Displays message for CO levels.
/// </summary>
public enum US_COLevel
{
    /// <summary>
    /// Each value is this band's upper limit; for example a reading of 6000 exceeds 5119, so it is
    /// Moderate.
    /// </summary>
    Good = 5119,
    Moderate = 10937,
    UnhealthySensitive = 14427,
    Unhealthy = 17918,
    VeryUnhealthy = 35370,
    Hazardous = 58641
}
