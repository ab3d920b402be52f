namespace Prisarex.Weather.Models.Implementation.Pollen;

public class PollenDailyEntry
{
    public DateOnly? Date { get; set; }
    public List<PollenItem> Species { get; set; } = [];
}
