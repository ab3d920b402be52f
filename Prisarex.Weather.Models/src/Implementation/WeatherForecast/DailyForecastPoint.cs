namespace Prisarex.Weather.Models.Implementation.WeatherForecast;

/// <summary>
/// One day summarised from the hourly forecast.
/// </summary>
public class DailyForecastPoint : BaseForecastPoint
{
    public DateOnly? DateObject { get; set; }
    public double? PrecipitationProbability { get; set; }
    public double? HighTemp { get; set; }
    public double? LowTemp { get; set; }
    public bool IsCurrent { get; set; }
}
