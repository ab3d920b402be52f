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
    [JsonPropertyName("sunrise")]
    public string? Sunrise { get; set; }

    [JsonPropertyName("sunset")]
    public string? Sunset { get; set; }

    [JsonPropertyName("golden_hour")]
    public string? GoldenHour { get; set; }

    [JsonPropertyName("day_length")]
    public string? DayLength { get; set; }
}
