namespace Prisarex.Weather.Models.Implementation.WeatherAlerts;

/// <summary>
/// One weather warning for the location, from whichever national service covers it.
/// </summary>
public class WeatherAlertItem
{
    public string? Event { get; set; }
    public string? Headline { get; set; }
    public string? Description { get; set; }
    public string? Instruction { get; set; }
    public string? AreaDescription { get; set; }

    /// <summary>
    /// The issuing service, e.g. "NWS" or "DWD".
    /// </summary>
    public string? Source { get; set; }
    public WeatherAlertSeverity Severity { get; set; }
    public WeatherAlertCategory Category { get; set; }
    public DateTime? Onset { get; set; }
    public DateTime? Expires { get; set; }
    public bool HasTimeRange => Onset.HasValue && Expires.HasValue;
}
