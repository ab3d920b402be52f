namespace Prisarex.Weather.Models.Implementation.WeatherForecast;

/// <summary>
/// One 15-minute step of the short-term forecast, at the location's local time.
/// </summary>
public class ShortTermForecastPoint : BaseForecastPoint
{
    public DateTime? DateObject { get; set; }
    public double? TemperatureCelsius { get; set; }
    public double? ApparentTemperatureCelsius { get; set; }
    public double? DewPointCelsius { get; set; }
    public double? RelativeHumidity { get; set; }
    public double? WindSpeedKmh { get; set; }
    public double? WindDirectionDegrees { get; set; }
    public double? WindGustsKmh { get; set; }
    public double? VisibilityMeters { get; set; }
    public double? CloudCoverPercent { get; set; }
    public double? PrecipitationMm { get; set; }
    public double? RainMm { get; set; }
    public double? ShowersMm { get; set; }
    public double? SnowfallCm { get; set; }
}
