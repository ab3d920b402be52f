namespace Prisarex.Weather.Models.Implementation.Condition;

/// <summary>
/// How much each source counts, and how an observation loses weight with age and distance.
/// </summary>
public class ConditionWeightingConfig
{
    public double ObservationWeight { get; set; }
    public double ShortTermForecastWeight { get; set; }
    public double HourlyForecastWeight { get; set; }
    public double ObservationAgeDecayPerMinute { get; set; }
    public double MaxObservationAgeMinutes { get; set; }
    public double ObservationDistanceDecayPerKm { get; set; }
    public double MaxObservationDistanceKm { get; set; }
}
