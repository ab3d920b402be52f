using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Models.Implementation.Condition;

/// <summary>
/// The current weather resolved from the observation and the forecasts, in metric units.
/// </summary>
public class CurrentCondition : BaseForecastPoint
{
    public DateTimeOffset Timestamp { get; set; }
    public DateTime? DateObject { get; set; }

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
    public string? CloudCoverDescription { get; set; }
    public string? Conditions { get; set; }
    public double? PrecipitationLastHour { get; set; }
    public double? PrecipitationProbability { get; set; }
    public double? Rain { get; set; }
    public double? Showers { get; set; }
    public double? Snowfall { get; set; }
    public double? SnowDepth { get; set; }
    public double? UVIndex { get; set; }

    public bool HasThunderstorms { get; set; }
    public ThunderStormCondition ThunderStormCondition { get; set; }

    public int? DevelopingWeatherCode { get; set; }
    public double CurrentConfidence { get; set; }
    public double DevelopingConfidence { get; set; }
    public WeatherTrend WeatherTrend { get; set; }
    public bool SourcesDisagree { get; set; }
    public double QualityScore { get; set; }
    public ConditionSourceInfo? SourceInfo { get; set; }
}
