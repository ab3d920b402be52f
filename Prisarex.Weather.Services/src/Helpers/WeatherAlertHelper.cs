using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;
using Prisarex.Weather.Models.Services.WeatherAlert.Dwd;
using Prisarex.Weather.Services;

namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// Weather warnings for a location from its country's weather service: the US National Weather
/// Service (alerts at the point) and the German Weather Service DWD (warnings of the location's
/// district). Other countries have none here.
/// </summary>
public static class WeatherAlertHelper
{
    private const string NwsService = "https://api.weather.gov";
    private const string DwdService = "https://www.dwd.de";

    private static readonly string[] RegionPrefixes = ["Landkreis ", "Kreis ", "Stadt ", "Region ", "Städteregion ", "Stadtkreis "];

    /// <summary>
    /// The active alerts, each once (the same event over the same time is merged).
    /// </summary>
    public static async Task<IReadOnlyList<WeatherAlertItem>> BuildCombinedAlertsConsolidatedAsync(string latitude, string longitude, ILogger? logger, CancellationToken token = default, string? country = null)
    {
        List<WeatherAlertItem> alerts = country?.Trim().ToUpperInvariant() switch
        {
            "US" or "USA" => await GetNwsAlertsAsync(latitude, longitude, token).ConfigureAwait(false),
            "DE" or "DEU" => await GetDwdAlertsAsync(latitude, longitude, logger, token).ConfigureAwait(false),
            _ => []
        };

        return Consolidate(alerts);
    }

    internal static IReadOnlyList<WeatherAlertItem> Consolidate(IEnumerable<WeatherAlertItem> alerts) =>
        alerts.GroupBy(x => (x.Source, x.Event, x.Onset, x.Expires))
            .Select(group =>
            {
                WeatherAlertItem first = group.OrderByDescending(x => x.Severity).First();
                // Areas of merged alerts are listed together.
                first.AreaDescription = string.Join("; ", group.Select(x => x.AreaDescription).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct());
                return first;
            })
            .ToList();

    private static async Task<List<WeatherAlertItem>> GetNwsAlertsAsync(string latitude, string longitude, CancellationToken token)
    {
        JsonNode? answer = await ServiceHttp.GetNodeAsync(
            $"{WeatherServiceSettings.BaseUrl(NwsService)}/alerts/active?point={ServiceHttp.Escape(latitude)},{ServiceHttp.Escape(longitude)}",
            token).ConfigureAwait(false);

        return ((answer?["features"] as JsonArray) ?? [])
            .Select(x => x?["properties"])
            .Where(x => x is not null)
            .Select(x => new WeatherAlertItem
            {
                Event = ServiceHttp.Text(x!["event"]),
                Headline = ServiceHttp.Text(x["headline"]),
                Description = ServiceHttp.Text(x["description"]),
                Instruction = ServiceHttp.Text(x["instruction"]),
                AreaDescription = ServiceHttp.Text(x["areaDesc"]),
                Source = "NWS",
                Severity = Enum.TryParse(ServiceHttp.Text(x["severity"]), true, out WeatherAlertSeverity severity) ? severity : WeatherAlertSeverity.Unknown,
                Category = Enum.TryParse(ServiceHttp.Text(x["category"]), true, out WeatherAlertCategory category) ? category : WeatherAlertCategory.Other,
                Onset = ParseLocal(ServiceHttp.Text(x["onset"]) ?? ServiceHttp.Text(x["effective"])),
                Expires = ParseLocal(ServiceHttp.Text(x["ends"]) ?? ServiceHttp.Text(x["expires"]))
            })
            .ToList();
    }

    private static async Task<List<WeatherAlertItem>> GetDwdAlertsAsync(string latitude, string longitude, ILogger? logger, CancellationToken token)
    {
        Task<string> warningsTask = ServiceHttp.GetStringAsync(
            $"{WeatherServiceSettings.BaseUrl(DwdService)}/DWD/warnungen/warnapp/json/warnings.json", token);
        var place = await OpenStreetMapHelper.ReverseAsync(latitude, longitude, token).ConfigureAwait(false);
        DwdAlertsResponse? answer = JsonSerializer.Deserialize(StripJsonp(await warningsTask.ConfigureAwait(false)),
            WeatherAlertJsonContext.Default.DwdAlertsResponse);

        string?[] names = [RegionName(place?.County), RegionName(place?.City)];
        if (names.All(string.IsNullOrEmpty))
        {
            logger?.LogWarning("No district found at {Lat},{Lon} to match warnings", latitude, longitude);
            return [];
        }

        return (answer?.Warnings ?? [])
            .SelectMany(region => region.Value.Values)
            .Where(x => names.Contains(RegionName(x.RegionName)))
            .Select(MapDwdWarning)
            .ToList();
    }

    internal static WeatherAlertItem MapDwdWarning(DwdWarningResponse warning) => new()
    {
        Event = warning.Event,
        Headline = warning.Headline,
        Description = warning.Description,
        Instruction = warning.Instruction,
        AreaDescription = warning.RegionName,
        Source = "DWD",
        // DWD levels: 1 weather warning, 2 marked, 3 severe, 4 extreme; heat warnings use 10 and 11.
        Severity = warning.Level switch
        {
            1 => WeatherAlertSeverity.Minor,
            2 or 10 => WeatherAlertSeverity.Moderate,
            3 or 11 => WeatherAlertSeverity.Severe,
            4 => WeatherAlertSeverity.Extreme,
            _ => WeatherAlertSeverity.Unknown
        },
        Category = WeatherAlertCategory.Met,
        Onset = GermanTime(warning.Start),
        Expires = GermanTime(warning.End)
    };

    /// <summary>
    /// The service answers as a script call, warnWetter.loadWarnings({...}); the object inside is the JSON.
    /// </summary>
    internal static string StripJsonp(string text)
    {
        int start = text.IndexOf('{'), end = text.LastIndexOf('}');
        return start >= 0 && end > start ? text[start..(end + 1)] : text;
    }

    /// <summary>
    /// A district's name without its kind: "Landkreis Göttingen" and "Kreis Göttingen" both give "Göttingen".
    /// </summary>
    internal static string? RegionName(string? name)
    {
        if (string.IsNullOrWhiteSpace(name)) return null;
        string trimmed = name.Trim();
        string? prefix = RegionPrefixes.FirstOrDefault(p => trimmed.StartsWith(p, StringComparison.OrdinalIgnoreCase));
        return prefix is null ? trimmed : trimmed[prefix.Length..];
    }

    /// <summary>
    /// The wall-clock time the alert states at its place.
    /// </summary>
    private static DateTime? ParseLocal(string? text) =>
        DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTimeOffset time) ? time.DateTime : null;

    private static DateTime? GermanTime(long? unixMilliseconds)
    {
        if (!unixMilliseconds.HasValue) return null;
        DateTimeOffset utc = DateTimeOffset.FromUnixTimeMilliseconds(unixMilliseconds.Value);
        return TimeZoneInfo.TryFindSystemTimeZoneById("Europe/Berlin", out TimeZoneInfo? zone)
            ? TimeZoneInfo.ConvertTime(utc, zone).DateTime
            : utc.UtcDateTime;
    }
}
