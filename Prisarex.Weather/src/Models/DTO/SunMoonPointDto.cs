/*
 * Holds the sun and moon fields as plain strings under snake_case JSON names. It is the on-disk
 * form of the daily astronomy cache, so values are stored as given and are not parsed into times
 * or numbers.
 */
using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.DTO;

public class SunMoonPointDto
{
    [JsonPropertyName("sunrise")]
    public string Sunrise { get; set; }

    [JsonPropertyName("sunset")]
    public string Sunset { get; set; }

    [JsonPropertyName("day_length")]
    public string DayLength { get; set; }

    [JsonPropertyName("moonrise")]
    public string Moonrise { get; set; }

    [JsonPropertyName("moonset")]
    public string Moonset { get; set; }

    [JsonPropertyName("moon_phase")]
    public string MoonPhase { get; set; }

    [JsonPropertyName("moon_illumination_percentage")]
    public string MoonIlluminationPercentage { get; set; }

    [JsonPropertyName("golden_hour")]
    public string GoldenHour { get; set; }
}
