using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.DTO;

/// <summary>
/// A saved location in preferences.json.
/// </summary>
public class LocationDto
{
    [JsonPropertyName("city")]
    public string City { get; set; }

    [JsonPropertyName("zip")]
    public string Zip { get; set; }

    [JsonPropertyName("state")]
    public string State { get; set; }

    [JsonPropertyName("county")]
    public string County { get; set; }

    [JsonPropertyName("country")]
    public string Country { get; set; }

    [JsonPropertyName("latitude")]
    public string Latitude { get; set; }

    [JsonPropertyName("longitude")]
    public string Longitude { get; set; }

    [JsonPropertyName("key")]
    public string Key { get; set; }

    [JsonPropertyName("is_selected")]
    public bool IsSelected { get; set; }
}
