using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.Observations;

namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// The latest METAR of the station nearest the location, from the Aviation Weather Center data
/// service, turned into metric units and plain words.
/// </summary>
public static class WeatherObservationHelper
{
    private const string ObservationService = "https://aviationweather.gov";

    /// <summary>
    /// Stations are searched within this many degrees of the location.
    /// </summary>
    private const double SearchDegrees = 1.0;

    private const double KnotsToKmh = 1.852;
    private const double MilesToKm = 1.609344;
    private const double InchesToMm = 25.4;

    /// <summary>
    /// Null when no station reports near the location.
    /// </summary>
    public static async Task<WeatherObservation?> GetObservationAsync(string latitude, string longitude, ILogger? logger, CancellationToken token = default)
    {
        double lat = double.Parse(latitude, CultureInfo.InvariantCulture);
        double lon = double.Parse(longitude, CultureInfo.InvariantCulture);
        string box = string.Join(",", new[] { lat - SearchDegrees, lon - SearchDegrees, lat + SearchDegrees, lon + SearchDegrees }
            .Select(x => x.ToString("0.####", CultureInfo.InvariantCulture)));

        JsonNode? answer = await ServiceHttp.GetNodeAsync(
            $"{WeatherServiceSettings.BaseUrl(ObservationService)}/api/data/metar?bbox={box}&format=json", token).ConfigureAwait(false);

        JsonNode? nearest = (answer as JsonArray)?
            .Where(x => ServiceHttp.Number(x?["lat"]).HasValue && ServiceHttp.Number(x?["lon"]).HasValue)
            .MinBy(x => ServiceHttp.DistanceKm(lat, lon, ServiceHttp.Number(x!["lat"])!.Value, ServiceHttp.Number(x["lon"])!.Value));
        if (nearest is null)
        {
            logger?.LogInformation("No station reports near {Lat},{Lon}", latitude, longitude);
            return null;
        }

        return MapMetar(nearest, lat, lon);
    }

    internal static WeatherObservation MapMetar(JsonNode metar, double lat, double lon)
    {
        double? temperature = ServiceHttp.Number(metar["temp"]);
        double? dewPoint = ServiceHttp.Number(metar["dewp"]);
        string? weather = ServiceHttp.Text(metar["wxString"]);
        string? cover = DescribeCover(ServiceHttp.Text(metar["cover"]));
        ThunderStormCondition storm = ParseThunderstorm(weather);
        double? obsTime = ServiceHttp.Number(metar["obsTime"]);

        return new WeatherObservation
        {
            StationId = ServiceHttp.Text(metar["icaoId"]),
            StationName = ServiceHttp.Text(metar["name"]),
            Timestamp = obsTime.HasValue ? DateTimeOffset.FromUnixTimeSeconds((long)obsTime.Value) : null,
            DistanceKm = Math.Round(ServiceHttp.DistanceKm(lat, lon, ServiceHttp.Number(metar["lat"])!.Value, ServiceHttp.Number(metar["lon"])!.Value), 1),
            TemperatureCelsius = temperature,
            DewPointCelsius = dewPoint,
            RelativeHumidity = RelativeHumidity(temperature, dewPoint),
            PressureHpa = ServiceHttp.Number(metar["altim"]),
            // "VRB" (variable) leaves the direction unknown.
            WindDirectionDegrees = ServiceHttp.Number(metar["wdir"]),
            WindSpeedKmh = ServiceHttp.Number(metar["wspd"]) * KnotsToKmh,
            WindGustKmh = ServiceHttp.Number(metar["wgst"]) * KnotsToKmh,
            // "10+" means ten statute miles or more.
            VisibilityKm = ParseVisibilityMiles(ServiceHttp.Text(metar["visib"])) * MilesToKm,
            PrecipitationLastHourMm = ServiceHttp.Number(metar["precip"]) * InchesToMm,
            CloudCover = cover,
            Conditions = DescribeWeather(weather) ?? cover,
            HasThunderstorms = storm != ThunderStormCondition.None,
            ThunderStormCondition = storm
        };
    }

    /// <summary>
    /// Relative humidity (%) from temperature and dew point (Magnus formula).
    /// </summary>
    internal static double? RelativeHumidity(double? temperature, double? dewPoint)
    {
        if (!temperature.HasValue || !dewPoint.HasValue) return null;
        static double Vapour(double t) => Math.Exp(17.625 * t / (243.04 + t));
        return Math.Round(Math.Clamp(100 * Vapour(dewPoint.Value) / Vapour(temperature.Value), 0, 100), 1);
    }

    internal static double? ParseVisibilityMiles(string? text) =>
        double.TryParse(text?.TrimEnd('+'), NumberStyles.Float, CultureInfo.InvariantCulture, out double miles) ? miles : null;

    internal static string? DescribeCover(string? cover) => cover?.ToUpperInvariant() switch
    {
        "CLR" or "SKC" or "CAVOK" or "NCD" or "NSC" => "Clear",
        "FEW" => "Mostly clear",
        "SCT" => "Partly cloudy",
        "BKN" => "Mostly cloudy",
        "OVC" => "Cloudy",
        "OVX" => "Obscured",
        _ => null
    };

    /// <summary>
    /// The first group of METAR present weather in words: "-RA" is "Light rain", "+SN" "Heavy snow",
    /// "FZDZ" "Moderate freezing drizzle", "BR" "Mist". Groups it does not know give null.
    /// </summary>
    internal static string? DescribeWeather(string? weather)
    {
        string? group = weather?.Split(' ', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
        if (group is null) return null;

        string intensity = group[0] switch { '-' => "Light", '+' => "Heavy", _ => "Moderate" };
        string code = group.TrimStart('-', '+');
        string? words = code switch
        {
            _ when code.Contains("TS") => "thunderstorm",
            _ when code.Contains("FZRA") => "freezing rain",
            _ when code.Contains("FZDZ") => "freezing drizzle",
            _ when code.Contains("SN") || code.Contains("SG") => "snow",
            _ when code.Contains("DZ") => "drizzle",
            _ when code.Contains("RA") => "rain",
            _ when code.Contains("FG") => "fog",
            _ when code.Contains("BR") || code.Contains("HZ") => "mist",
            _ => null
        };
        if (words is null) return null;
        return words is "fog" or "mist" ? char.ToUpperInvariant(words[0]) + words[1..] : $"{intensity} {words}";
    }

    /// <summary>
    /// The thunderstorm a METAR's present weather reports: VCTS in the vicinity, SQ a squall, GR/GS
    /// hail, +TS a heavy one, SH a shower, PL/SN/RA with sleet, rain or snow.
    /// </summary>
    internal static ThunderStormCondition ParseThunderstorm(string? weather)
    {
        if (string.IsNullOrWhiteSpace(weather)) return ThunderStormCondition.None;
        string text = weather.ToUpperInvariant();
        if (text.Contains("SQ")) return ThunderStormCondition.Squall;
        if (!text.Contains("TS")) return ThunderStormCondition.None;
        if (text.Contains("VCTS")) return ThunderStormCondition.LikelyThunderStorm;
        if (text.Contains("GR") || text.Contains("GS")) return ThunderStormCondition.ThunderStormWithHail;
        if (text.Contains("+TS")) return ThunderStormCondition.ModerateOrGreaterThunderStorm;
        if (text.Contains("SH")) return ThunderStormCondition.ThunderShower;
        if (text.Contains("PL") || text.Contains("SN") || text.Contains("RA")) return ThunderStormCondition.ThunderStormWithSleetRainSnow;
        return ThunderStormCondition.ThunderStorm;
    }
}
