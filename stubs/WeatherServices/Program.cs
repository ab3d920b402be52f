// Stand-in for the public weather web services (forecast, air quality, METAR, sunrise/sunset, astronomy, NWS and DWD alerts, Nominatim, pollen) on one local host.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using WeatherServices;

WeatherServicesApp.Create(args).Run();

namespace WeatherServices
{
    /// <summary>
    /// Each endpoint keeps the public service's path and answer shape and computes the answer from
    /// the request: weather from WeatherModel, sun and moon from Astronomy, places from places.csv.
    /// Pollen answers only keys given at start (--PollenKeys key1,key2).
    /// </summary>
    public static class WeatherServicesApp
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateSlimBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var app = builder.Build();
            string[] pollenKeys = (app.Configuration["PollenKeys"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            app.MapGet("/v1/forecast", (HttpRequest r) => Forecast(r));
            app.MapGet("/v1/air-quality", (HttpRequest r) => AirQualityAnswer(r));
            app.MapGet("/api/data/metar", (HttpRequest r) => Metar(r));
            app.MapGet("/json", (HttpRequest r) => SunriseSunset(r));
            app.MapGet("/v2/astronomy", (HttpRequest r) => AstronomyAnswer(r));
            app.MapGet("/alerts/active", (HttpRequest r) => NwsAlerts(r));
            app.MapGet("/DWD/warnungen/warnapp/json/warnings.json", () => DwdWarnings());
            app.MapGet("/search", (HttpRequest r) => Search(r));
            app.MapGet("/reverse", (HttpRequest r) => Reverse(r));
            app.MapGet("/v1/pollen", (HttpRequest r) => Pollen(r, pollenKeys));
            return app;
        }

        // ---- Open-Meteo forecast and air quality -------------------------------------------------

        private static readonly Dictionary<string, Func<Weather, JsonNode?>> WeatherVariables = new()
        {
            ["temperature_2m"] = w => w.Temperature, ["relative_humidity_2m"] = w => w.Humidity, ["dew_point_2m"] = w => w.DewPoint,
            ["apparent_temperature"] = w => w.ApparentTemperature, ["precipitation_probability"] = w => w.PrecipitationProbability,
            ["precipitation"] = w => w.Precipitation, ["rain"] = w => w.Rain, ["showers"] = w => w.Showers, ["snowfall"] = w => w.Snowfall,
            ["snow_depth"] = w => w.SnowDepth, ["weather_code"] = w => w.WeatherCode, ["pressure_msl"] = w => w.Pressure,
            ["cloud_cover"] = w => w.CloudCover, ["visibility"] = w => w.Visibility, ["wind_speed_10m"] = w => w.WindSpeed,
            ["wind_direction_10m"] = w => w.WindDirection, ["wind_gusts_10m"] = w => w.WindGust, ["uv_index"] = w => w.UvIndex,
            ["is_day"] = w => w.IsDay ? 1 : 0, ["soil_moisture_9_to_27cm"] = w => w.SoilMoisture9To27, ["soil_moisture_27_to_81cm"] = w => w.SoilMoisture27To81
        };

        private static readonly Dictionary<string, Func<AirQuality, JsonNode?>> AirVariables = new()
        {
            ["us_aqi"] = a => a.UsAqi, ["us_aqi_pm2_5"] = a => a.UsPm25, ["us_aqi_pm10"] = a => a.UsPm10, ["us_aqi_nitrogen_dioxide"] = a => a.UsNo2,
            ["us_aqi_ozone"] = a => a.UsO3, ["us_aqi_sulphur_dioxide"] = a => a.UsSo2, ["us_aqi_carbon_monoxide"] = a => a.UsCo,
            ["european_aqi"] = a => a.EuAqi, ["european_aqi_pm2_5"] = a => a.EuPm25, ["european_aqi_pm10"] = a => a.EuPm10,
            ["european_aqi_nitrogen_dioxide"] = a => a.EuNo2, ["european_aqi_ozone"] = a => a.EuO3, ["european_aqi_sulphur_dioxide"] = a => a.EuSo2
        };

        private static IResult Forecast(HttpRequest r) => OpenMeteo(r, WeatherVariables, WeatherModel.At);

        private static IResult AirQualityAnswer(HttpRequest r) => OpenMeteo(r, AirVariables, WeatherModel.AirAt);

        private static IResult OpenMeteo<T>(HttpRequest r, Dictionary<string, Func<T, JsonNode?>> variables, Func<double, double, DateTime, T> model)
        {
            if (!TryCoordinates(r, "latitude", "longitude", out double lat, out double lon))
                return OpenMeteoError("Parameter 'latitude' and 'longitude' must be numbers.");
            string? unknown = new[] { "current", "minutely_15", "hourly" }.SelectMany(b => List(r, b)).FirstOrDefault(v => !variables.ContainsKey(v));
            if (unknown != null)
                return OpenMeteoError($"Cannot initialize WeatherVariable from invalid String value {unknown}.");

            string timezone = r.Query["timezone"].ToString();
            TimeZoneInfo zone = timezone == "auto" ? Places.ZoneAt(lat, lon)
                : TimeZoneInfo.TryFindSystemTimeZoneById(string.IsNullOrEmpty(timezone) ? "GMT" : timezone, out var z) ? z : TimeZoneInfo.Utc;
            DateTime now = DateTime.UtcNow, localNow = TimeZoneInfo.ConvertTimeFromUtc(now, zone);
            var root = new JsonObject
            {
                ["latitude"] = Math.Round(lat, 4), ["longitude"] = Math.Round(lon, 4),
                ["utc_offset_seconds"] = (int)zone.GetUtcOffset(now).TotalSeconds,
                ["timezone"] = zone.Id, ["timezone_abbreviation"] = zone.IsDaylightSavingTime(now) ? zone.DaylightName : zone.StandardName
            };

            DateTime slot = new(localNow.Year, localNow.Month, localNow.Day, localNow.Hour, localNow.Minute / 15 * 15, 0);
            if (List(r, "current").Any())
            {
                var current = new JsonObject { ["time"] = slot.ToString("yyyy-MM-dd'T'HH:mm", Inv), ["interval"] = 900 };
                T value = model(lat, lon, Places.ToUtc(slot, zone));
                foreach (string v in List(r, "current")) current[v] = variables[v](value);
                root["current"] = current;
            }
            if (List(r, "minutely_15").Any())
                root["minutely_15"] = Series(r, "minutely_15", variables, model, lat, lon, zone,
                    Enumerable.Range(0, Int(r, "forecast_minutely_15", 96)).Select(i => slot.AddMinutes(15 * i)));
            if (List(r, "hourly").Any())
            {
                int past = Int(r, "past_days", 0), days = Int(r, "forecast_days", 7);
                root["hourly"] = Series(r, "hourly", variables, model, lat, lon, zone,
                    Enumerable.Range(0, (past + days) * 24).Select(i => localNow.Date.AddDays(-past).AddHours(i)));
            }
            return Results.Content(root.ToJsonString(), "application/json");
        }

        private static JsonObject Series<T>(HttpRequest r, string block, Dictionary<string, Func<T, JsonNode?>> variables,
            Func<double, double, DateTime, T> model, double lat, double lon, TimeZoneInfo zone, IEnumerable<DateTime> localTimes)
        {
            var times = localTimes.ToList();
            var values = times.Select(t => model(lat, lon, Places.ToUtc(t, zone))).ToList();
            var series = new JsonObject { ["time"] = new JsonArray(times.Select(t => (JsonNode?)t.ToString("yyyy-MM-dd'T'HH:mm", Inv)).ToArray()) };
            foreach (string v in List(r, block)) series[v] = new JsonArray(values.Select(x => variables[v](x)).ToArray());
            return series;
        }

        private static IResult OpenMeteoError(string reason) =>
            Results.Json(new JsonObject { ["error"] = true, ["reason"] = reason }, statusCode: 400);

        // ---- METAR observations -----------------------------------------------------------------

        private static IResult Metar(HttpRequest r)
        {
            double[] box = r.Query["bbox"].ToString().Split(',').Select(x => double.TryParse(x, NumberStyles.Float, Inv, out double d) ? d : double.NaN).ToArray();
            if (box.Length != 4 || box.Any(double.IsNaN))
                return Results.BadRequest("bbox must be minLat,minLon,maxLat,maxLon");

            DateTime now = DateTime.UtcNow;
            // Stations report at 53 minutes past each hour.
            DateTime obs = new DateTime(now.Year, now.Month, now.Day, now.Hour, 53, 0, DateTimeKind.Utc);
            if (obs > now) obs = obs.AddHours(-1);
            var reports = new JsonArray();
            foreach (Place p in Places.All)
            {
                // The station lies a few kilometres from the place it serves.
                double lat = Math.Round(p.Latitude + 0.02 + 0.06 * WeatherModel.Hash01(p.Latitude, p.Longitude, 0, 3), 4);
                double lon = Math.Round(p.Longitude + 0.02 + 0.06 * WeatherModel.Hash01(p.Latitude, p.Longitude, 0, 4), 4);
                if (lat < box[0] || lat > box[2] || lon < box[1] || lon > box[3] || reports.Any(x => x!["icaoId"]!.GetValue<string>() == p.Station))
                    continue;
                Weather w = WeatherModel.At(lat, lon, obs);
                double knots = Math.Round(w.WindSpeed / 1.852), gust = Math.Round(w.WindGust / 1.852);
                string cover = w.CloudCover < 10 ? "CLR" : w.CloudCover < 30 ? "FEW" : w.CloudCover < 60 ? "SCT" : w.CloudCover < 90 ? "BKN" : "OVC";
                reports.Add(new JsonObject
                {
                    ["icaoId"] = p.Station, ["name"] = p.StationName, ["obsTime"] = new DateTimeOffset(obs).ToUnixTimeSeconds(),
                    ["reportTime"] = obs.ToString("yyyy-MM-dd HH:mm:ss", Inv), ["temp"] = Math.Round(w.Temperature), ["dewp"] = Math.Round(w.DewPoint),
                    ["wdir"] = knots == 0 ? "VRB" : (JsonNode)(Math.Round(w.WindDirection / 10) * 10), ["wspd"] = knots,
                    ["wgst"] = gust - knots >= 10 ? gust : null, ["visib"] = w.Visibility >= 16093 ? "10+" : (JsonNode)Math.Round(w.Visibility / 1609.344, 2),
                    ["altim"] = w.Pressure, ["wxString"] = PresentWeather(w), ["cover"] = cover,
                    ["precip"] = w.Precipitation > 0 ? Math.Round(w.Precipitation / 25.4, 2) : null, ["lat"] = lat, ["lon"] = lon
                });
            }
            return Results.Content(reports.ToJsonString(), "application/json");
        }

        private static string? PresentWeather(Weather w) => w.WeatherCode switch
        {
            95 => "TSRA", 45 => "FG", 51 => "-DZ", 61 => "-RA", 63 => "RA", 65 => "+RA", 71 => "-SN", 73 => "SN", 75 => "+SN",
            _ => w.Visibility < 10000 ? "BR" : null
        };

        // ---- Sun and moon -------------------------------------------------------------------------

        private static IResult SunriseSunset(HttpRequest r)
        {
            if (!TryCoordinates(r, "lat", "lng", out double lat, out double lon))
                return Results.Json(new JsonObject { ["results"] = "Invalid or missing coordinates", ["status"] = "ERROR" }, statusCode: 400);
            TimeZoneInfo zone = Places.ZoneAt(lat, lon);
            DateOnly day = DateOnly.TryParse(r.Query["date"], Inv, out DateOnly d) ? d : DateOnly.FromDateTime(TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone));
            string format = r.Query["time_format"] == "24" ? "HH:mm:ss" : "h:mm:ss tt";
            string? Time(DateTime? t) => t?.ToString(format, Inv);
            Func<DateTime, double> sun = t => Astronomy.SunAltitude(t, lat, lon);
            var (rise, set) = Astronomy.Crossings(sun, day, zone, -0.833);
            var (dawn, dusk) = Astronomy.Crossings(sun, day, zone, -6);
            var (first, last) = Astronomy.Crossings(sun, day, zone, -18);
            var (_, golden) = Astronomy.Crossings(sun, day, zone, 6);
            TimeSpan? length = rise.HasValue && set.HasValue ? set - rise : null;
            return Results.Json(new JsonObject
            {
                ["results"] = new JsonObject
                {
                    ["date"] = day.ToString("yyyy-MM-dd", Inv), ["sunrise"] = Time(rise), ["sunset"] = Time(set), ["first_light"] = Time(first),
                    ["last_light"] = Time(last), ["dawn"] = Time(dawn), ["dusk"] = Time(dusk),
                    ["solar_noon"] = Time(Astronomy.SolarNoon(day, zone, lat, lon)), ["golden_hour"] = Time(golden),
                    ["day_length"] = length?.ToString(@"hh\:mm\:ss", Inv), ["timezone"] = zone.Id,
                    ["utc_offset"] = (int)zone.GetUtcOffset(day.ToDateTime(new TimeOnly(12, 0))).TotalMinutes
                },
                ["status"] = "OK"
            });
        }

        private static IResult AstronomyAnswer(HttpRequest r)
        {
            if (!TryCoordinates(r, "lat", "long", out double lat, out double lon))
                return Results.Json(new JsonObject { ["message"] = "Provided latitude or longitude is not valid." }, statusCode: 400);
            TimeZoneInfo zone = Places.ZoneAt(lat, lon);
            DateTime now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone);
            DateOnly day = DateOnly.FromDateTime(now);
            string Time(DateTime? t) => t?.ToString("HH:mm", Inv) ?? "-:-";
            var (sunrise, sunset) = Astronomy.Crossings(t => Astronomy.SunAltitude(t, lat, lon), day, zone, -0.833);
            var (moonrise, moonset) = Astronomy.Crossings(t => Astronomy.MoonAltitude(t, lat, lon), day, zone, 0.125);
            var (illumination, waxing) = Astronomy.MoonPhase(DateTime.UtcNow);
            string phase = illumination switch
            {
                < 0.03 => "NEW_MOON", > 0.97 => "FULL_MOON",
                > 0.47 and < 0.53 => waxing ? "FIRST_QUARTER" : "LAST_QUARTER",
                _ => (waxing ? "WAXING_" : "WANING_") + (illumination < 0.5 ? "CRESCENT" : "GIBBOUS")
            };
            return Results.Json(new JsonObject
            {
                ["location"] = new JsonObject { ["latitude"] = lat.ToString("0.00000", Inv), ["longitude"] = lon.ToString("0.00000", Inv) },
                ["astronomy"] = new JsonObject
                {
                    ["date"] = day.ToString("yyyy-MM-dd", Inv), ["current_time"] = now.ToString("HH:mm:ss.fff", Inv),
                    ["sunrise"] = Time(sunrise), ["sunset"] = Time(sunset), ["solar_noon"] = Time(Astronomy.SolarNoon(day, zone, lat, lon)),
                    ["day_length"] = sunrise.HasValue && sunset.HasValue ? (sunset - sunrise)!.Value.ToString(@"hh\:mm", Inv) : "-:-",
                    ["moonrise"] = Time(moonrise), ["moonset"] = Time(moonset), ["moon_phase"] = phase,
                    ["moon_illumination_percentage"] = (illumination * 100).ToString("0.00", Inv)
                }
            });
        }

        // ---- Alerts -------------------------------------------------------------------------------

        private static IResult NwsAlerts(HttpRequest r)
        {
            string[] point = r.Query["point"].ToString().Split(',');
            if (point.Length != 2 || !double.TryParse(point[0], NumberStyles.Float, Inv, out double lat) || !double.TryParse(point[1], NumberStyles.Float, Inv, out double lon))
                return Results.Json(new JsonObject { ["title"] = "Bad Request", ["status"] = 400, ["detail"] = "point must be lat,lon" }, statusCode: 400);
            TimeZoneInfo zone = Places.ZoneAt(lat, lon);
            Place? near = Places.Nearest(lat, lon, 100);
            DateTime now = DateTime.UtcNow;
            string Iso(DateTime utc) => new DateTimeOffset(TimeZoneInfo.ConvertTimeFromUtc(utc, zone), zone.GetUtcOffset(utc)).ToString("yyyy-MM-dd'T'HH:mm:sszzz", Inv);
            var features = new JsonArray(WeatherModel.Alerts(lat, lon, now).Select(a => (JsonNode?)new JsonObject
            {
                ["type"] = "Feature",
                ["properties"] = new JsonObject
                {
                    ["id"] = $"urn:oid:2.49.0.1.840.0.{(long)(WeatherModel.Hash01(lat, lon, a.OnsetUtc.Ticks, a.Level) * 1e12)}",
                    ["areaDesc"] = near is null ? $"{lat:0.00}, {lon:0.00}" : $"{near.County}, {near.State}",
                    ["sent"] = Iso(now), ["effective"] = Iso(now), ["onset"] = Iso(a.OnsetUtc), ["expires"] = Iso(a.EndUtc), ["ends"] = Iso(a.EndUtc),
                    ["status"] = "Actual", ["messageType"] = "Alert", ["category"] = "Met", ["severity"] = a.Severity,
                    ["certainty"] = "Likely", ["urgency"] = "Expected", ["event"] = a.Event, ["senderName"] = "NWS stand-in",
                    ["headline"] = $"{a.Event} issued for {(near?.Name ?? "the area")}", ["description"] = a.Description,
                    ["instruction"] = "Follow the advice of local officials."
                }
            }).ToArray());
            return Results.Content(new JsonObject { ["type"] = "FeatureCollection", ["features"] = features }.ToJsonString(), "application/geo+json");
        }

        private static IResult DwdWarnings()
        {
            DateTime now = DateTime.UtcNow;
            long Ms(DateTime utc) => new DateTimeOffset(utc).ToUnixTimeMilliseconds();
            var warnings = new JsonObject();
            foreach (Place p in Places.All.Where(p => p.CountryCode == "de"))
            {
                var cell = new JsonObject();
                string region = p.County.StartsWith("Landkreis ") ? "Kreis " + p.County["Landkreis ".Length..] : p.County == p.State ? p.County : "Stadt " + p.County;
                foreach (var (a, i) in WeatherModel.Alerts(p.Latitude, p.Longitude, now).Select((a, i) => (a, i)))
                    cell[i.ToString(Inv)] = new JsonObject
                    {
                        ["state"] = p.State, ["type"] = a.Level, ["level"] = a.Level, ["start"] = Ms(a.OnsetUtc), ["end"] = Ms(a.EndUtc),
                        ["regionName"] = region, ["event"] = a.EventDe, ["headline"] = $"Amtliche WARNUNG vor {a.EventDe}",
                        ["description"] = a.Description, ["instruction"] = "", ["stateShort"] = p.State[..2].ToUpperInvariant(),
                        ["altitudeStart"] = null, ["altitudeEnd"] = null
                    };
                if (cell.Count > 0) warnings[$"9{p.Id:D8}"] = cell;
            }
            var body = new JsonObject { ["time"] = Ms(now), ["warnings"] = warnings, ["vorabInformation"] = new JsonObject(), ["copyright"] = "stand-in" };
            return Results.Content($"warnWetter.loadWarnings({body.ToJsonString()});", "application/javascript", Encoding.UTF8);
        }

        // ---- Geocoding ----------------------------------------------------------------------------

        private static IResult Search(HttpRequest r)
        {
            int limit = Int(r, "limit", 10);
            var places = Places.Search(r.Query["q"].ToString(), r.Query["countrycodes"]).Take(limit).Select(p => (JsonNode?)PlaceJson(p)).ToArray();
            return Results.Content(new JsonArray(places).ToJsonString(), "application/json");
        }

        private static IResult Reverse(HttpRequest r)
        {
            if (!TryCoordinates(r, "lat", "lon", out double lat, out double lon))
                return Results.Json(new JsonObject { ["error"] = "Parameter 'lat' and 'lon' must be numbers" }, statusCode: 400);
            Place? p = Places.Nearest(lat, lon, 50);
            return Results.Content((p is null ? new JsonObject { ["error"] = "Unable to geocode" } : PlaceJson(p)).ToJsonString(), "application/json");
        }

        private static JsonObject PlaceJson(Place p) => new()
        {
            ["place_id"] = 100000 + p.Id, ["osm_type"] = "relation", ["osm_id"] = 200000 + p.Id,
            ["lat"] = p.Latitude.ToString(Inv), ["lon"] = p.Longitude.ToString(Inv), ["category"] = "boundary", ["type"] = "administrative",
            ["addresstype"] = "city", ["name"] = p.Name, ["display_name"] = $"{p.Name}, {p.County}, {p.State}, {p.Postcode}, {p.Country}",
            ["address"] = new JsonObject
            {
                ["city"] = p.Name, ["county"] = p.County, ["state"] = p.State, ["postcode"] = p.Postcode,
                ["country"] = p.Country, ["country_code"] = p.CountryCode
            }
        };

        // ---- Pollen -------------------------------------------------------------------------------

        private static IResult Pollen(HttpRequest r, string[] keys)
        {
            string? key = r.Headers["x-api-key"];
            if (string.IsNullOrEmpty(key))
                return Results.Json(new JsonObject { ["error"] = "Missing API key. Include x-api-key header." }, statusCode: 401);
            if (!keys.Contains(key))
                return Results.Json(new JsonObject { ["error"] = "Invalid API key" }, statusCode: 403);
            if (!TryCoordinates(r, "lat", "lon", out double lat, out double lon))
                return Results.Json(new JsonObject { ["error"] = "lat and lon are required" }, statusCode: 400);

            DateOnly first = DateOnly.TryParseExact(r.Query["dt"], "yyyy-MM-dd", Inv, DateTimeStyles.None, out DateOnly d)
                ? d : DateOnly.FromDateTime(TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, Places.ZoneAt(lat, lon)));
            string[] order = ["low", "moderate", "high", "very high"];
            var data = new JsonArray(Enumerable.Range(0, Math.Clamp(Int(r, "forecast_days", 1), 1, 14)).Select(i =>
            {
                DateOnly day = first.AddDays(i);
                var species = new JsonObject();
                foreach (Species s in WeatherModel.PollenSpecies)
                {
                    double value = WeatherModel.Pollen(s, lat, lon, day);
                    species[s.Slug] = new JsonObject
                    {
                        ["value"] = value, ["risk_level"] = WeatherModel.RiskLevel(value, s.Thresholds), ["display_name"] = s.Name, ["category"] = s.Category
                    };
                }
                string overall = species.Select(x => x.Value!["risk_level"]!.GetValue<string>()).MaxBy(x => Array.IndexOf(order, x))!;
                return (JsonNode?)new JsonObject { ["date"] = day.ToString("yyyy-MM-dd", Inv), ["overall_risk"] = overall, ["species"] = species };
            }).ToArray());
            return Results.Json(new JsonObject
            {
                ["meta"] = new JsonObject
                {
                    ["location"] = new JsonObject { ["lat"] = lat, ["lon"] = lon }, ["units"] = "grains/m3",
                    ["generated_at"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", Inv)
                },
                ["data"] = data
            });
        }

        // ---- Query helpers ------------------------------------------------------------------------

        private static bool TryCoordinates(HttpRequest r, string latName, string lonName, out double lat, out double lon)
        {
            lon = 0;
            return double.TryParse(r.Query[latName], NumberStyles.Float, Inv, out lat) && Math.Abs(lat) <= 90 &&
                   double.TryParse(r.Query[lonName], NumberStyles.Float, Inv, out lon) && Math.Abs(lon) <= 180;
        }

        private static IEnumerable<string> List(HttpRequest r, string name) =>
            r.Query[name].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        private static int Int(HttpRequest r, string name, int fallback) =>
            int.TryParse(r.Query[name], NumberStyles.Integer, Inv, out int value) ? value : fallback;
    }
}
