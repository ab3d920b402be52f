namespace Prisarex.Weather.Models.Implementation.Pollen;

/// <summary>
/// One species on one day.
/// </summary>
public class PollenItem
{
    /// <summary>
    /// The service's key of the species, e.g. "birch".
    /// </summary>
    public string? Species { get; set; }
    public string? DisplayName { get; set; }

    /// <summary>
    /// TREE, GRASS or WEED.
    /// </summary>
    public string? Category { get; set; }
    public double Value { get; set; }
    public string? RiskLevel { get; set; }
}
