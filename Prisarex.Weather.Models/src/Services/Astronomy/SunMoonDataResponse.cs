using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.Services.Astronomy.Response;

/// <summary>
/// The astronomy service's answer for one place and day: times are local "HH:mm", "-:-" when the
/// body does not rise or set that day.
/// </summary>
public class SunMoonDataResponse
{
    [JsonPropertyName("astronomy")]
    public AstronomyResponse? Astronomy { get; set; }
}

public class AstronomyResponse
{
    [JsonPropertyName("moonrise")]
    public string? Moonrise { get; set; }

    [JsonPropertyName("moonset")]
    public string? Moonset { get; set; }

    [JsonPropertyName("moon_phase")]
    public string? MoonPhase { get; set; }

    [JsonPropertyName("moon_illumination_percentage")]
    public string? MoonIlluminationPercentage { get; set; }
}
