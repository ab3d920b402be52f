namespace Prisarex.Weather.Models.Implementation.WeatherForecast;

/// <summary>
/// What every forecast point shows as an icon: its WMO weather code and whether it is daytime.
/// </summary>
public abstract class BaseForecastPoint
{
    public int? WeatherCode { get; set; }
    public bool IsDayTime { get; set; }
}
