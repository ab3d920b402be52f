using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.Services.Astronomy.Response;

/// <summary>
/// The astronomy service's answer for one place and day: times are local "HH:mm", "-:-" when the
/// body does not rise or set that day.
/// </summary>
public class SunMoonDataResponse
{
    [JsonPropertyName("location")]
    public SunMoonLocationResponse? Location { get; set; }

    [JsonPropertyName("astronomy")]
    public AstronomyResponse? Astronomy { get; set; }
}

public class SunMoonLocationResponse
{
    [JsonPropertyName("latitude")]
    public string? Latitude { get; set; }

    [JsonPropertyName("longitude")]
    public string? Longitude { get; set; }
}

public class AstronomyResponse
{
    [JsonPropertyName("date")]
    public string? Date { get; set; }

    [JsonPropertyName("current_time")]
    public string? CurrentTime { get; set; }

    [JsonPropertyName("sunrise")]
    public string? Sunrise { get; set; }

    [JsonPropertyName("sunset")]
    public string? Sunset { get; set; }

    [JsonPropertyName("solar_noon")]
    public string? SolarNoon { get; set; }

    [JsonPropertyName("day_length")]
    public string? DayLength { get; set; }

    [JsonPropertyName("moonrise")]
    public string? Moonrise { get; set; }

    [JsonPropertyName("moonset")]
    public string? Moonset { get; set; }

    [JsonPropertyName("moon_phase")]
    public string? MoonPhase { get; set; }

    [JsonPropertyName("moon_illumination_percentage")]
    public string? MoonIlluminationPercentage { get; set; }
}
