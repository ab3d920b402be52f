using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.Implementation.SunMoon;
using Prisarex.Weather.Models.Services.Astronomy.Response;
using Prisarex.Weather.Services;

namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// Today's sun times (sunrisesunset.io) and moon times (ipgeolocation astronomy) at the location,
/// as local 24-hour times.
/// </summary>
public static class SunriseSunsetHelper
{
    private const string SunService = "https://api.sunrisesunset.io";
    private const string AstronomyService = "https://api.ipgeolocation.io";

    /// <summary>
    /// The sun times are required (a failed request throws); the moon times are left empty when the
    /// astronomy service cannot be had.
    /// </summary>
    public static async Task<SunMoonPoint> BuildSunMoonPointAsync(string latitude, string longitude, ILogger? logger, CancellationToken token = default)
    {
        Task<SunriseSunsetResponse?> sunTask = ServiceHttp.GetAsync(
            $"{WeatherServiceSettings.BaseUrl(SunService)}/json?lat={ServiceHttp.Escape(latitude)}&lng={ServiceHttp.Escape(longitude)}&time_format=24",
            SunriseSunsetJsonContext.Default.SunriseSunsetResponse, token);
        AstronomyResponse? moon = await GetMoonAsync(latitude, longitude, logger, token).ConfigureAwait(false);
        SunriseSunsetResponse? sun = await sunTask.ConfigureAwait(false);

        if (!string.Equals(sun?.Status, "OK", StringComparison.OrdinalIgnoreCase))
            logger?.LogWarning("Sunrise/sunset for {Lat},{Lon} answered status {Status}", latitude, longitude, sun?.Status);

        return new SunMoonPoint(sun)
        {
            Moonrise = moon?.Moonrise,
            Moonset = moon?.Moonset,
            MoonPhase = moon?.MoonPhase,
            MoonIlluminationPercentage = moon?.MoonIlluminationPercentage
        };
    }

    private static async Task<AstronomyResponse?> GetMoonAsync(string latitude, string longitude, ILogger? logger, CancellationToken token)
    {
        string key = string.IsNullOrWhiteSpace(WeatherServiceSettings.AstronomyApiKey)
            ? string.Empty
            : $"&apiKey={ServiceHttp.Escape(WeatherServiceSettings.AstronomyApiKey)}";
        try
        {
            SunMoonDataResponse? answer = await ServiceHttp.GetAsync(
                $"{WeatherServiceSettings.BaseUrl(AstronomyService)}/v2/astronomy?lat={ServiceHttp.Escape(latitude)}&long={ServiceHttp.Escape(longitude)}{key}",
                IpGeoJsonContext.Default.SunMoonDataResponse, token).ConfigureAwait(false);
            return answer?.Astronomy;
        }
        catch (HttpRequestException ex)
        {
            logger?.LogWarning(ex, "Moon times for {Lat},{Lon} could not be had", latitude, longitude);
            return null;
        }
    }
}
