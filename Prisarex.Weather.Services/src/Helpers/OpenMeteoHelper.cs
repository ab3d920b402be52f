using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.Implementation.AirQuality;
using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Helpers.Services;

/// <summary>
/// Forecasts and air quality from the Open-Meteo services, in metric units at the location's time
/// zone (timezone=auto), weather as WMO codes.
/// </summary>
public static class OpenMeteoHelper
{
    private const string ForecastService = "https://api.open-meteo.com";
    private const string AirQualityService = "https://air-quality-api.open-meteo.com";

    private const string ShortTermVariables = "temperature_2m,relative_humidity_2m,dew_point_2m,apparent_temperature,precipitation,rain,showers,snowfall,weather_code,cloud_cover,visibility,wind_speed_10m,wind_direction_10m,wind_gusts_10m,is_day";
    private const string HourlyVariables = "temperature_2m,relative_humidity_2m,dew_point_2m,apparent_temperature,precipitation_probability,precipitation,rain,showers,snowfall,snow_depth,weather_code,pressure_msl,cloud_cover,visibility,wind_speed_10m,wind_direction_10m,wind_gusts_10m,uv_index,is_day,soil_moisture_9_to_27cm,soil_moisture_27_to_81cm";
    private const string AirQualityVariables = "us_aqi,us_aqi_pm2_5,us_aqi_pm10,us_aqi_nitrogen_dioxide,us_aqi_ozone,us_aqi_sulphur_dioxide,us_aqi_carbon_monoxide,european_aqi,european_aqi_pm2_5,european_aqi_pm10,european_aqi_nitrogen_dioxide,european_aqi_ozone,european_aqi_sulphur_dioxide";

    /// <summary>
    /// The conditions now, with the location's time zone; null when the answer holds none.
    /// </summary>
    public static async Task<DetailedForecastPoint?> BuildCurrentForecastAsync(string latitude, string longitude, ILogger? logger, CancellationToken token = default)
    {
        JsonNode? root = await GetForecastAsync(latitude, longitude,
            "current=temperature_2m,relative_humidity_2m,apparent_temperature,is_day,weather_code", token).ConfigureAwait(false);
        JsonNode? current = root?["current"];
        if (current is null)
        {
            logger?.LogWarning("Current forecast for {Lat},{Lon} held no current block", latitude, longitude);
            return null;
        }

        return new DetailedForecastPoint
        {
            TimeZone = ServiceHttp.Text(root!["timezone"]),
            DateObject = ParseLocalTime(ServiceHttp.Text(current["time"])),
            Temperature = ServiceHttp.Number(current["temperature_2m"]),
            ApparentTemperature = ServiceHttp.Number(current["apparent_temperature"]),
            RelativeHumidity = ServiceHttp.Number(current["relative_humidity_2m"]),
            WeatherCode = ToCode(ServiceHttp.Number(current["weather_code"])),
            IsDayTime = ServiceHttp.Number(current["is_day"]) != 0
        };
    }

    /// <summary>
    /// The next 24 hours in 15-minute steps.
    /// </summary>
    public static async Task<ShortTermForecastPoint[]?> BuildShortTermForecastAsync(string latitude, string longitude, ILogger? logger, CancellationToken token = default)
    {
        JsonNode? block = (await GetForecastAsync(latitude, longitude,
            $"minutely_15={ShortTermVariables}&forecast_minutely_15=96", token).ConfigureAwait(false))?["minutely_15"];
        if (block?["time"] is not JsonArray times)
        {
            logger?.LogWarning("Short-term forecast for {Lat},{Lon} held no 15-minute block", latitude, longitude);
            return null;
        }

        return times.Select((time, i) => new ShortTermForecastPoint
        {
            DateObject = ParseLocalTime(ServiceHttp.Text(time)),
            TemperatureCelsius = ServiceHttp.NumberAt(block["temperature_2m"], i),
            ApparentTemperatureCelsius = ServiceHttp.NumberAt(block["apparent_temperature"], i),
            DewPointCelsius = ServiceHttp.NumberAt(block["dew_point_2m"], i),
            RelativeHumidity = ServiceHttp.NumberAt(block["relative_humidity_2m"], i),
            WindSpeedKmh = ServiceHttp.NumberAt(block["wind_speed_10m"], i),
            WindDirectionDegrees = ServiceHttp.NumberAt(block["wind_direction_10m"], i),
            WindGustsKmh = ServiceHttp.NumberAt(block["wind_gusts_10m"], i),
            VisibilityMeters = ServiceHttp.NumberAt(block["visibility"], i),
            CloudCoverPercent = ServiceHttp.NumberAt(block["cloud_cover"], i),
            PrecipitationMm = ServiceHttp.NumberAt(block["precipitation"], i),
            RainMm = ServiceHttp.NumberAt(block["rain"], i),
            ShowersMm = ServiceHttp.NumberAt(block["showers"], i),
            SnowfallCm = ServiceHttp.NumberAt(block["snowfall"], i),
            WeatherCode = ToCode(ServiceHttp.NumberAt(block["weather_code"], i)),
            IsDayTime = ServiceHttp.NumberAt(block["is_day"], i) != 0
        }).ToArray();
    }

    /// <summary>
    /// Hourly points from <paramref name="pastDays"/> back to <paramref name="forecastDays"/> ahead;
    /// the point of the location's current hour has IsCurrent set. Visibility in km.
    /// </summary>
    public static async Task<HourlyForecastPoint[]?> BuildHourlyForecastAsync(string latitude, string longitude, int forecastDays, int pastDays, ILogger? logger, CancellationToken token = default)
    {
        JsonNode? root = await GetForecastAsync(latitude, longitude,
            $"hourly={HourlyVariables}&forecast_days={forecastDays}&past_days={pastDays}", token).ConfigureAwait(false);
        JsonNode? block = root?["hourly"];
        if (block?["time"] is not JsonArray times)
        {
            logger?.LogWarning("Hourly forecast for {Lat},{Lon} held no hourly block", latitude, longitude);
            return null;
        }

        DateTime now = LocationNow(root!);
        return times.Select((time, i) =>
        {
            string? text = ServiceHttp.Text(time);
            DateTime? date = ParseLocalTime(text);
            return new HourlyForecastPoint
            {
                DateValue = text,
                DateObject = date,
                IsCurrent = date.HasValue && date.Value.Date == now.Date && date.Value.Hour == now.Hour,
                Temperature = ServiceHttp.NumberAt(block["temperature_2m"], i),
                ApparentTemperature = ServiceHttp.NumberAt(block["apparent_temperature"], i),
                DewPoint = ServiceHttp.NumberAt(block["dew_point_2m"], i),
                RelativeHumidity = ServiceHttp.NumberAt(block["relative_humidity_2m"], i),
                PressureMsl = ServiceHttp.NumberAt(block["pressure_msl"], i),
                WindSpeed = ServiceHttp.NumberAt(block["wind_speed_10m"], i),
                WindDirection = ServiceHttp.NumberAt(block["wind_direction_10m"], i),
                WindGust = ServiceHttp.NumberAt(block["wind_gusts_10m"], i),
                Visibility = ServiceHttp.NumberAt(block["visibility"], i) / 1000.0,
                CloudCover = ServiceHttp.NumberAt(block["cloud_cover"], i),
                PrecipitationProbability = ServiceHttp.NumberAt(block["precipitation_probability"], i),
                Precipitation = ServiceHttp.NumberAt(block["precipitation"], i),
                Rain = ServiceHttp.NumberAt(block["rain"], i),
                Showers = ServiceHttp.NumberAt(block["showers"], i),
                Snowfall = ServiceHttp.NumberAt(block["snowfall"], i),
                SnowDepth = ServiceHttp.NumberAt(block["snow_depth"], i),
                UVIndex = ServiceHttp.NumberAt(block["uv_index"], i),
                SoilMoisture9to27cm = ServiceHttp.NumberAt(block["soil_moisture_9_to_27cm"], i),
                SoilMoisture27to81cm = ServiceHttp.NumberAt(block["soil_moisture_27_to_81cm"], i),
                WeatherCode = ToCode(ServiceHttp.NumberAt(block["weather_code"], i)),
                IsDayTime = ServiceHttp.NumberAt(block["is_day"], i) != 0
            };
        }).ToArray();
    }

    /// <summary>
    /// Hourly US and European air quality indices with their categories and pollutant sub-indices.
    /// </summary>
    public static async Task<AirQualityPoint[]?> BuildHourlyAirQualityAsync(string latitude, string longitude, int forecastDays, int pastDays, ILogger? logger, CancellationToken token = default)
    {
        string url = $"{WeatherServiceSettings.BaseUrl(AirQualityService)}/v1/air-quality?latitude={ServiceHttp.Escape(latitude)}&longitude={ServiceHttp.Escape(longitude)}" +
                     $"&hourly={AirQualityVariables}&forecast_days={forecastDays}&past_days={pastDays}&timezone=auto";
        JsonNode? block = (await ServiceHttp.GetNodeAsync(url, token).ConfigureAwait(false))?["hourly"];
        if (block?["time"] is not JsonArray times)
        {
            logger?.LogWarning("Air quality for {Lat},{Lon} held no hourly block", latitude, longitude);
            return null;
        }

        return times.Select((time, i) =>
        {
            int? usAqi = ToCode(ServiceHttp.NumberAt(block["us_aqi"], i));
            int? euAqi = ToCode(ServiceHttp.NumberAt(block["european_aqi"], i));
            return new AirQualityPoint
            {
                DateObject = ParseLocalTime(ServiceHttp.Text(time)),
                UsAqi = usAqi,
                UsAqiDetails = UsAqiCategory(usAqi),
                UsPm25 = ServiceHttp.NumberAt(block["us_aqi_pm2_5"], i),
                UsPm10 = ServiceHttp.NumberAt(block["us_aqi_pm10"], i),
                UsNitrogenDioxide = ServiceHttp.NumberAt(block["us_aqi_nitrogen_dioxide"], i),
                UsOzone = ServiceHttp.NumberAt(block["us_aqi_ozone"], i),
                UsSulphurDioxide = ServiceHttp.NumberAt(block["us_aqi_sulphur_dioxide"], i),
                CarbonMonoxide = ServiceHttp.NumberAt(block["us_aqi_carbon_monoxide"], i),
                EuAqi = euAqi,
                EuAqiDetails = EuAqiCategory(euAqi),
                EuPm25 = ServiceHttp.NumberAt(block["european_aqi_pm2_5"], i),
                EuPm10 = ServiceHttp.NumberAt(block["european_aqi_pm10"], i),
                EuNitrogenDioxide = ServiceHttp.NumberAt(block["european_aqi_nitrogen_dioxide"], i),
                EuOzone = ServiceHttp.NumberAt(block["european_aqi_ozone"], i),
                EuSulphurDioxide = ServiceHttp.NumberAt(block["european_aqi_sulphur_dioxide"], i)
            };
        }).ToArray();
    }

    /// <summary>
    /// US EPA category: bounds inclusive (50 is Good, 51 Moderate).
    /// </summary>
    public static string? UsAqiCategory(int? aqi) => aqi switch
    {
        null => null,
        <= 50 => "Good",
        <= 100 => "Moderate",
        <= 150 => "Unhealthy for Sensitive Groups",
        <= 200 => "Unhealthy",
        <= 300 => "Very Unhealthy",
        _ => "Hazardous"
    };

    /// <summary>
    /// European category: upper bounds exclusive (20 is already Fair).
    /// </summary>
    public static string? EuAqiCategory(int? aqi) => aqi switch
    {
        null => null,
        < 20 => "Good",
        < 40 => "Fair",
        < 60 => "Moderate",
        < 80 => "Poor",
        < 100 => "Very Poor",
        _ => "Extremely Poor"
    };

    private static Task<JsonNode?> GetForecastAsync(string latitude, string longitude, string variables, CancellationToken token) =>
        ServiceHttp.GetNodeAsync($"{WeatherServiceSettings.BaseUrl(ForecastService)}/v1/forecast?latitude={ServiceHttp.Escape(latitude)}" +
                                 $"&longitude={ServiceHttp.Escape(longitude)}&{variables}&timezone=auto", token);

    /// <summary>
    /// The location's wall-clock time now, from the offset the answer gives.
    /// </summary>
    private static DateTime LocationNow(JsonNode root) =>
        DateTime.UtcNow.AddSeconds(ServiceHttp.Number(root["utc_offset_seconds"]) ?? 0);

    private static DateTime? ParseLocalTime(string? text) =>
        DateTime.TryParseExact(text, "yyyy-MM-dd'T'HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
            ? date
            : null;

    private static int? ToCode(double? value) => value.HasValue ? (int)Math.Round(value.Value) : null;
}
