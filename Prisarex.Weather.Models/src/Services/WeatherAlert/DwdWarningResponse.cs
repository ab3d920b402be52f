namespace Prisarex.Weather.Models.Services.WeatherAlert.Dwd;

/// <summary>
/// One warning: times are Unix milliseconds, level runs from 1 (weather notice) to 4 (extreme).
/// </summary>
public class DwdWarningResponse
{
    public int? Level { get; set; }
    public long? Start { get; set; }
    public long? End { get; set; }
    public string? RegionName { get; set; }
    public string? Event { get; set; }
    public string? Headline { get; set; }
    public string? Description { get; set; }
    public string? Instruction { get; set; }
}
