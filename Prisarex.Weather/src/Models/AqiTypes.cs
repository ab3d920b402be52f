namespace Prisarex.Weather.Models;

/// <summary>
/// The air quality index shown: the US AQI or the European AQI.
/// </summary>
public enum AqiTypes
{
    US,
    EU
}
