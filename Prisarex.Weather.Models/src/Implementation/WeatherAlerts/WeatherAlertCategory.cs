using System.ComponentModel;

namespace Prisarex.Weather.Models.Implementation.WeatherAlerts;

/// <summary>
/// CAP event category.
/// </summary>
public enum WeatherAlertCategory
{
    [Description("Meteorological")] Met,
    [Description("Geophysical")] Geo,
    [Description("Safety")] Safety,
    [Description("Security")] Security,
    [Description("Rescue")] Rescue,
    [Description("Fire")] Fire,
    [Description("Health")] Health,
    [Description("Environmental")] Env,
    [Description("Transport")] Transport,
    [Description("Infrastructure")] Infra,
    [Description("CBRNE")] CBRNE,
    [Description("Other")] Other
}
