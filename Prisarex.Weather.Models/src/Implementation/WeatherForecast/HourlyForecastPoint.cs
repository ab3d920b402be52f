namespace Prisarex.Weather.Models.Implementation.WeatherForecast;

/// <summary>
/// One hour of the forecast in metric units: °C, %, hPa, km/h, degrees, km, mm (snowfall cm,
/// snow depth m), soil moisture m³/m³.
/// </summary>
public class HourlyForecastPoint : BaseForecastPoint
{
    /// <summary>
    /// The local time at the location, as the service wrote it ("yyyy-MM-ddTHH:mm").
    /// </summary>
    public string? DateValue { get; set; }
    public DateTime? DateObject { get; set; }

    /// <summary>
    /// Set on the point of the location's current hour.
    /// </summary>
    public bool IsCurrent { get; set; }

    public double? Temperature { get; set; }
    public double? ApparentTemperature { get; set; }
    public double? DewPoint { get; set; }
    public double? RelativeHumidity { get; set; }
    public double? PressureMsl { get; set; }
    public double? WindSpeed { get; set; }
    public double? WindDirection { get; set; }
    public double? WindGust { get; set; }
    public double? Visibility { get; set; }
    public double? CloudCover { get; set; }
    public double? PrecipitationProbability { get; set; }
    public double? Precipitation { get; set; }
    public double? Rain { get; set; }
    public double? Showers { get; set; }
    public double? Snowfall { get; set; }
    public double? SnowDepth { get; set; }
    public double? UVIndex { get; set; }
    public double? SoilMoisture9to27cm { get; set; }
    public double? SoilMoisture27to81cm { get; set; }
}
