using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.Services.Astronomy.Response;

/// <summary>
/// The sunrise/sunset service's answer for one place and day: times are local, "h:mm:ss tt".
/// </summary>
public class SunriseSunsetResponse
{
    [JsonPropertyName("results")]
    public SunriseSunsetResultsResponse? Results { get; set; }

    [JsonPropertyName("status")]
    public string? Status { get; set; }
}

public class SunriseSunsetResultsResponse
{
    [JsonPropertyName("date")]
    public string? Date { get; set; }

    [JsonPropertyName("sunrise")]
    public string? Sunrise { get; set; }

    [JsonPropertyName("sunset")]
    public string? Sunset { get; set; }

    [JsonPropertyName("first_light")]
    public string? FirstLight { get; set; }

    [JsonPropertyName("last_light")]
    public string? LastLight { get; set; }

    [JsonPropertyName("dawn")]
    public string? Dawn { get; set; }

    [JsonPropertyName("dusk")]
    public string? Dusk { get; set; }

    [JsonPropertyName("solar_noon")]
    public string? SolarNoon { get; set; }

    [JsonPropertyName("golden_hour")]
    public string? GoldenHour { get; set; }

    [JsonPropertyName("day_length")]
    public string? DayLength { get; set; }

    [JsonPropertyName("timezone")]
    public string? TimeZone { get; set; }

    [JsonPropertyName("utc_offset")]
    public int? UtcOffset { get; set; }
}
