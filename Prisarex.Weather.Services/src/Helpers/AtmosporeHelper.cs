using System.Globalization;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.Implementation.Pollen;
using Prisarex.Weather.Models.Services.Atmospore.Response;
using Prisarex.Weather.Services;

namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// Species-level pollen forecasts from the Atmospore pollen service, which needs the user's key.
/// </summary>
public static class AtmosporeHelper
{
    private const string PollenService = "https://pollenapi.com";
    private const string ApiKeyHeader = "x-api-key";

    /// <summary>
    /// True when the service accepts the key for a forecast request.
    /// </summary>
    public static async Task<bool> TestApiKeyAsync(string apiKey, ILogger? logger, CancellationToken token = default)
    {
        try
        {
            await ServiceHttp.GetStringAsync(PollenUrl("51.5074", "-0.1278", null, 1), token, ApiKeyHeader, apiKey).ConfigureAwait(false);
            return true;
        }
        catch (HttpRequestException ex)
        {
            logger?.LogWarning("Pollen key refused or service unavailable: {Status}", ex.StatusCode);
            return false;
        }
    }

    /// <summary>
    /// <paramref name="days"/> days of pollen from <paramref name="date"/> (yyyy-MM-dd); species
    /// categories come back upper case (TREE, GRASS, WEED).
    /// </summary>
    public static async Task<PollenInformation?> BuildPollenForecastAsync(string apiKey, string latitude, string longitude, string date, int days, ILogger? logger, CancellationToken token = default)
    {
        PollenResponse? answer = await ServiceHttp.GetAsync(PollenUrl(latitude, longitude, date, days),
            AtmosporeJsonContext.Default.PollenResponse, token, ApiKeyHeader, apiKey).ConfigureAwait(false);
        if (answer?.Data is null)
        {
            logger?.LogWarning("Pollen forecast for {Lat},{Lon} held no days", latitude, longitude);
            return null;
        }

        return new PollenInformation
        {
            Latitude = answer.Meta?.Location?.Lat,
            Longitude = answer.Meta?.Location?.Lon,
            Days = answer.Data.Select(day => new PollenDailyEntry
            {
                Date = DateOnly.TryParseExact(day.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateOnly d) ? d : null,
                Species = (day.Species ?? []).Select(x => new PollenItem
                {
                    Species = x.Key,
                    DisplayName = x.Value.DisplayName ?? x.Key,
                    Category = x.Value.Category?.ToUpperInvariant(),
                    Value = x.Value.Value,
                    RiskLevel = x.Value.RiskLevel
                }).ToList()
            }).ToList()
        };
    }

    private static string PollenUrl(string latitude, string longitude, string? date, int days) =>
        $"{WeatherServiceSettings.BaseUrl(PollenService)}/v1/pollen?lat={ServiceHttp.Escape(latitude)}&lon={ServiceHttp.Escape(longitude)}" +
        (date is null ? string.Empty : $"&dt={ServiceHttp.Escape(date)}") + $"&forecast_days={days}";
}
