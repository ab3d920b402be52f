namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the European Union's Air Quality Index (AQI) NO₂ sub-index levels.
/// Displays message for NO₂ levels.
/// </summary>
public enum EU_NO2Level
{
    /// <summary>
    /// Each value is this band's inclusive upper limit, so members must stay in ascending order.
    /// </summary>
    Good = 39,
    Fair = 89,
    Moderate = 119,
    Poor = 229,
    VeryPoor = 339,
    ExtremelyPoor = 1000
}
