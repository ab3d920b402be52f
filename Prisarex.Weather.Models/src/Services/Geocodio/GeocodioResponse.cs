using System.Text.Json.Serialization;

namespace Prisarex.Weather.Models.Services.Geocodio.Response;

/// <summary>
/// The address geocoder's answer: the matches, best first.
/// </summary>
public class GeocodioResponse
{
    [JsonPropertyName("results")]
    public List<GeocodioResultResponse>? Results { get; set; }
}

public class GeocodioResultResponse
{
    [JsonPropertyName("address_components")]
    public GeocodioAddressComponentsResponse? AddressComponents { get; set; }

    [JsonPropertyName("formatted_address")]
    public string? FormattedAddress { get; set; }

    [JsonPropertyName("location")]
    public GeocodioLocationResponse? Location { get; set; }

    [JsonPropertyName("accuracy")]
    public double? Accuracy { get; set; }
}

public class GeocodioAddressComponentsResponse
{
    [JsonPropertyName("city")]
    public string? City { get; set; }

    [JsonPropertyName("county")]
    public string? County { get; set; }

    [JsonPropertyName("state")]
    public string? State { get; set; }

    [JsonPropertyName("zip")]
    public string? Zip { get; set; }

    [JsonPropertyName("country")]
    public string? Country { get; set; }
}

public class GeocodioLocationResponse
{
    [JsonPropertyName("lat")]
    public double Lat { get; set; }

    [JsonPropertyName("lng")]
    public double Lng { get; set; }
}
