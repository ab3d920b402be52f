using System.Text.Json.Nodes;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.Implementation.Geocoding;

namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// Place search and reverse lookup through OpenStreetMap's Nominatim service.
/// </summary>
public static class OpenStreetMapHelper
{
    private const string GeocodingService = "https://nominatim.openstreetmap.org";
    private const int MaxResults = 10;

    /// <summary>
    /// The places matching <paramref name="query"/>, named in <paramref name="lang"/>, limited to
    /// <paramref name="countryCodes"/> (comma-separated ISO codes) when given. Empty when nothing
    /// matches; null when the service cannot be had.
    /// </summary>
    public static async Task<AddressLocationModel[]?> BuildAddressLocationsAsync(string query, string? lang, string? countryCodes, ILogger? logger, CancellationToken token = default)
    {
        string url = $"{WeatherServiceSettings.BaseUrl(GeocodingService)}/search?q={ServiceHttp.Escape(query)}&format=jsonv2&addressdetails=1&limit={MaxResults}" +
                     (string.IsNullOrWhiteSpace(lang) ? string.Empty : $"&accept-language={ServiceHttp.Escape(lang)}") +
                     (string.IsNullOrWhiteSpace(countryCodes) ? string.Empty : $"&countrycodes={ServiceHttp.Escape(countryCodes)}");
        try
        {
            JsonArray? places = await ServiceHttp.GetNodeAsync(url, token).ConfigureAwait(false) as JsonArray;
            return places?.Where(x => x is not null).Select(x => MapPlace(x!)).ToArray() ?? [];
        }
        catch (HttpRequestException ex)
        {
            logger?.LogWarning(ex, "Place search for {Query} failed", query);
            return null;
        }
    }

    /// <summary>
    /// The place at a point, or null when the service knows none there.
    /// </summary>
    internal static async Task<AddressLocationModel?> ReverseAsync(string latitude, string longitude, CancellationToken token)
    {
        JsonNode? place = await ServiceHttp.GetNodeAsync(
            $"{WeatherServiceSettings.BaseUrl(GeocodingService)}/reverse?lat={ServiceHttp.Escape(latitude)}&lon={ServiceHttp.Escape(longitude)}&format=jsonv2&addressdetails=1",
            token).ConfigureAwait(false);
        return place?["address"] is null ? null : MapPlace(place);
    }

    internal static AddressLocationModel MapPlace(JsonNode place)
    {
        JsonNode? address = place["address"];
        return new AddressLocationModel
        {
            City = ServiceHttp.Text(address?["city"]) ?? ServiceHttp.Text(address?["town"]) ??
                   ServiceHttp.Text(address?["village"]) ?? ServiceHttp.Text(address?["hamlet"]) ?? ServiceHttp.Text(place["name"]),
            Zip = ServiceHttp.Text(address?["postcode"]),
            State = ServiceHttp.Text(address?["state"]),
            County = ServiceHttp.Text(address?["county"]),
            Country = ServiceHttp.Text(address?["country_code"])?.ToUpperInvariant(),
            Latitude = ServiceHttp.Text(place["lat"]),
            Longitude = ServiceHttp.Text(place["lon"]),
            // OpenStreetMap's own identity of the place, e.g. "R1234" for a relation.
            Key = $"{ServiceHttp.Text(place["osm_type"])?.ToUpperInvariant().FirstOrDefault()}{ServiceHttp.Text(place["osm_id"])}"
        };
    }
}
