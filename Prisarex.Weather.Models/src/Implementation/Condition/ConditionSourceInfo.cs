namespace Prisarex.Weather.Models.Implementation.Condition;

/// <summary>
/// Which sources a current condition was resolved from, and how old and far the observation was.
/// </summary>
public class ConditionSourceInfo
{
    public bool HasObservation { get; set; }
    public bool HasShortTermForecast { get; set; }
    public bool HasHourlyForecast { get; set; }
    public DateTimeOffset? ObservationTimestamp { get; set; }
    public double? ObservationAgeMinutes { get; set; }
    public double? ObservationDistanceKm { get; set; }
    public string? StationId { get; set; }
    public string? StationName { get; set; }
    public DateTime? ShortTermForecastTimestamp { get; set; }
    public DateTime? HourlyForecastTimestamp { get; set; }
}
