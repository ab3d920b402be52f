namespace Prisarex.Weather.Models.Implementation.Pollen;

public class PollenDailyEntry
{
    public DateOnly? Date { get; set; }

    /// <summary>
    /// The day's highest risk over all species: low, moderate, high or very high.
    /// </summary>
    public string? OverallRisk { get; set; }
    public List<PollenItem> Species { get; set; } = [];
}
