namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// Where the helpers send their requests. By default each helper calls its public service; with
/// <see cref="ServicesUrl"/> set, every helper calls that one host instead, with the same paths.
/// </summary>
public static class WeatherServiceSettings
{
    /// <summary>
    /// Environment variable read at start for <see cref="ServicesUrl"/>, e.g. http://127.0.0.1:5080.
    /// </summary>
    public const string ServicesUrlVariable = "PRISAREX_WEATHER_SERVICES_URL";

    /// <summary>
    /// Environment variable read at start for <see cref="AstronomyApiKey"/>.
    /// </summary>
    public const string AstronomyApiKeyVariable = "PRISAREX_WEATHER_ASTRONOMY_KEY";

    public static string? ServicesUrl { get; set; } = Environment.GetEnvironmentVariable(ServicesUrlVariable);

    /// <summary>
    /// The key of the astronomy (moon) service; without one the moon times stay empty.
    /// </summary>
    public static string? AstronomyApiKey { get; set; } = Environment.GetEnvironmentVariable(AstronomyApiKeyVariable);

    internal static string BaseUrl(string publicService) =>
        string.IsNullOrWhiteSpace(ServicesUrl) ? publicService : ServicesUrl.TrimEnd('/');
}
