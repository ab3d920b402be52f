using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// The one HTTP client of the helpers and the reading of their JSON answers.
/// </summary>
internal static class ServiceHttp
{
    internal static readonly HttpClient Client = CreateClient();

    private static HttpClient CreateClient()
    {
        var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        // The geocoding and alert services refuse requests without a user agent.
        client.DefaultRequestHeaders.UserAgent.ParseAdd("Prisarex.Weather/1.0");
        return client;
    }

    /// <summary>
    /// Sends the request and returns the body; a status other than 2xx throws HttpRequestException.
    /// </summary>
    internal static async Task<string> GetStringAsync(string url, CancellationToken token, string? apiKeyHeader = null, string? apiKey = null)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        if (apiKeyHeader != null)
            request.Headers.TryAddWithoutValidation(apiKeyHeader, apiKey);
        using var response = await Client.SendAsync(request, token).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync(token).ConfigureAwait(false);
    }

    internal static async Task<JsonNode?> GetNodeAsync(string url, CancellationToken token) =>
        JsonNode.Parse(await GetStringAsync(url, token).ConfigureAwait(false));

    internal static async Task<T?> GetAsync<T>(string url, JsonTypeInfo<T> typeInfo, CancellationToken token, string? apiKeyHeader = null, string? apiKey = null) =>
        JsonSerializer.Deserialize(await GetStringAsync(url, token, apiKeyHeader, apiKey).ConfigureAwait(false), typeInfo);

    internal static string Escape(string? value) => Uri.EscapeDataString(value?.Trim() ?? string.Empty);

    internal static double? Number(JsonNode? node) =>
        node is JsonValue value && value.TryGetValue(out double number) ? number : null;

    internal static double? NumberAt(JsonNode? array, int index) =>
        array is JsonArray items && index < items.Count ? Number(items[index]) : null;

    internal static string? Text(JsonNode? node) =>
        node is JsonValue value ? value.TryGetValue(out string? text) ? text : Number(node)?.ToString(CultureInfo.InvariantCulture) : null;

    /// <summary>
    /// Great-circle distance in km.
    /// </summary>
    internal static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
    {
        const double EarthRadiusKm = 6371.0;
        double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
        double a = Math.Pow(Math.Sin(dLat / 2), 2) +
                   Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 2 * EarthRadiusKm * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }
}
