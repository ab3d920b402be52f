namespace Prisarex.Weather.Models.Implementation.Pollen;

/// <summary>
/// The pollen forecast for a location, one entry a day.
/// </summary>
public class PollenInformation
{
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
    public List<PollenDailyEntry> Days { get; set; } = [];
}
