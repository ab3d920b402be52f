using Prisarex.Weather.Models.Implementation.Condition;

namespace Prisarex.Weather.Models.Implementation.Observations;

/// <summary>
/// The latest report of the station nearest the location, in metric units.
/// </summary>
public class WeatherObservation
{
    public string? StationId { get; set; }
    public string? StationName { get; set; }
    public DateTimeOffset? Timestamp { get; set; }
    public double? DistanceKm { get; set; }
    public double? TemperatureCelsius { get; set; }
    public double? DewPointCelsius { get; set; }
    public double? RelativeHumidity { get; set; }
    public double? PressureHpa { get; set; }
    public double? WindSpeedKmh { get; set; }
    public double? WindDirectionDegrees { get; set; }
    public double? WindGustKmh { get; set; }
    public double? VisibilityKm { get; set; }
    public double? PrecipitationLastHourMm { get; set; }

    /// <summary>
    /// Sky cover as reported, e.g. "Overcast".
    /// </summary>
    public string? CloudCover { get; set; }

    /// <summary>
    /// Present weather in words, e.g. "Light rain".
    /// </summary>
    public string? Conditions { get; set; }
    public bool HasThunderstorms { get; set; }
    public ThunderStormCondition ThunderStormCondition { get; set; }
}
