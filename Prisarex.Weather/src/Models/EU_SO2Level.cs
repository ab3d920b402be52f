namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the European Union's Air Quality Index (AQI) SO₂ sub-index levels.
/// Displays message for SO₂ levels.
/// </summary>
public enum EU_SO2Level
{
    /// <summary>
    /// Each value is this band's inclusive upper limit; keep members ascending by value.
    /// </summary>
    Good = 99,
    Fair = 199,
    Moderate = 349,
    Poor = 499,
    VeryPoor = 749,
    ExtremelyPoor = 1250
}
