namespace Prisarex.Weather.Models.Implementation.Condition;

public class ConditionResolutionResult
{
    public int? CurrentWeatherCode { get; set; }
    public double CurrentConfidence { get; set; }
    public int? DevelopingWeatherCode { get; set; }
    public double DevelopingConfidence { get; set; }
    public bool SourcesDisagree { get; set; }
    public double QualityScore { get; set; }
    public WeatherTrend Trend { get; set; }
    public bool IsObserved { get; set; }
}
