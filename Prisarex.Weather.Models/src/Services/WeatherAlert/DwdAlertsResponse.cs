namespace Prisarex.Weather.Models.Services.WeatherAlert.Dwd;

/// <summary>
/// The German weather service's warning list: per warn-cell id, the warnings by number.
/// </summary>
public class DwdAlertsResponse
{
    /// <summary>
    /// Issue time, Unix milliseconds.
    /// </summary>
    public long? Time { get; set; }
    public Dictionary<string, Dictionary<string, DwdWarningResponse>>? Warnings { get; set; }

    /// <summary>
    /// Early notices of warnings to come, shaped as Warnings.
    /// </summary>
    public Dictionary<string, Dictionary<string, DwdWarningResponse>>? VorabInformation { get; set; }
}
