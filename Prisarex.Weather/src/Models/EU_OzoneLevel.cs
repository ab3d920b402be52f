namespace Prisarex.Weather.Models;

/// <summary>
/// Represents the European Union's Air Quality Index (AQI) Ozone sub-index levels.
/// Displays message for Ozone levels.
/// </summary>
public enum EU_OzoneLevel
{
    /// <summary>
    /// Values are inclusive upper limits; a reading above Good's 49 falls into Fair.
    /// </summary>
    Good = 49,
    Fair = 99,
    Moderate = 129,
    Poor = 239,
    VeryPoor = 379,
    ExtremelyPoor = 800
}
