namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the European Union's Air Quality Index (AQI) PM₁₀ sub-index levels.
/// Displays message for PM₁₀ levels.
/// </summary>
public enum EU_Pm10Level
{
    /// <summary>
    /// Upper limits per band; for example a reading of 45 exceeds 39, so it is Moderate.
    /// </summary>
    Good = 19,
    Fair = 39,
    Moderate = 49,
    Poor = 99,
    VeryPoor = 149,
    ExtremelyPoor = 1200
}
