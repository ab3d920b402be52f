using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.Services.Atmospore.Response;

/// <summary>
/// The pollen service's point forecast: meta, then one entry a day.
/// </summary>
public class PollenResponse
{
    [JsonPropertyName("meta")]
    public PollenMetaResponse? Meta { get; set; }

    [JsonPropertyName("data")]
    public List<PollenEntryResponse>? Data { get; set; }
}

public class PollenMetaResponse
{
    [JsonPropertyName("location")]
    public PollenLocationResponse? Location { get; set; }
}

public class PollenLocationResponse
{
    [JsonPropertyName("lat")]
    public double Lat { get; set; }

    [JsonPropertyName("lon")]
    public double Lon { get; set; }
}

public class PollenEntryResponse
{
    [JsonPropertyName("date")]
    public string? Date { get; set; }

    /// <summary>
    /// Keyed by species slug, e.g. "birch".
    /// </summary>
    [JsonPropertyName("species")]
    public Dictionary<string, PollenSpeciesEntryResponse>? Species { get; set; }
}

public class PollenSpeciesEntryResponse
{
    [JsonPropertyName("value")]
    public double Value { get; set; }

    [JsonPropertyName("risk_level")]
    public string? RiskLevel { get; set; }

    [JsonPropertyName("display_name")]
    public string? DisplayName { get; set; }

    /// <summary>
    /// tree, grass or weed.
    /// </summary>
    [JsonPropertyName("category")]
    public string? Category { get; set; }
}
