namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the European Union's Air Quality Index (AQI) PM₂.₅ sub-index levels.
/// Displays message for PM₂.₅ levels.
/// </summary>
public enum EU_Pm25Level
{
    /// <summary>
    /// Values are inclusive upper limits in ascending order; ExtremelyPoor caps the top band.
    /// </summary>
    Good = 9,
    Fair = 19,
    Moderate = 24,
    Poor = 49,
    VeryPoor = 74,
    ExtremelyPoor = 800
}
