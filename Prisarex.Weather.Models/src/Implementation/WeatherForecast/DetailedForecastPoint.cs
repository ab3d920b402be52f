namespace Prisarex.Weather.Models.Implementation.WeatherForecast;

/// <summary>
/// The current conditions the forecast service reports, with the location's time zone.
/// </summary>
public class DetailedForecastPoint : BaseForecastPoint
{
    /// <summary>
    /// IANA time zone of the location, e.g. "America/New_York".
    /// </summary>
    public string? TimeZone { get; set; }
    public DateTime? DateObject { get; set; }
    public double? Temperature { get; set; }
    public double? ApparentTemperature { get; set; }
    public double? RelativeHumidity { get; set; }
}
