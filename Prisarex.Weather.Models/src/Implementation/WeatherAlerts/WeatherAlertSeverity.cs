namespace Prisarex.Weather.Models.Implementation.WeatherAlerts;

/// <summary>
/// CAP severity, ordered so that the most severe sorts highest.
/// </summary>
public enum WeatherAlertSeverity
{
    Unknown,
    Minor,
    Moderate,
    Severe,
    Extreme
}
