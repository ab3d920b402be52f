// Stand-in for the forecast, air-quality, observation, alert and pollen models behind the services: weather as a deterministic function of place and time.
namespace WeatherServices;

/// <summary>
/// The weather of one moment at one place, metric: °C, %, mm (snowfall cm, snow depth m), hPa,
/// km/h, degrees, visibility m, soil moisture m³/m³.
/// </summary>
public sealed record Weather(double Temperature, double Humidity, double DewPoint, double ApparentTemperature,
    double PrecipitationProbability, double Precipitation, double Rain, double Showers, double Snowfall, double SnowDepth,
    int WeatherCode, double Pressure, double CloudCover, double Visibility, double WindSpeed, double WindDirection,
    double WindGust, double UvIndex, bool IsDay, double SoilMoisture9To27, double SoilMoisture27To81);

public sealed record AirQuality(int UsAqi, int UsPm25, int UsPm10, int UsNo2, int UsO3, int UsSo2, int UsCo,
    int EuAqi, int EuPm25, int EuPm10, int EuNo2, int EuO3, int EuSo2);

/// <summary>
/// An alert a rule raised over the next 24 hours: English and German event names, CAP severity,
/// DWD level, the hours it holds.
/// </summary>
public sealed record Alert(string Event, string EventDe, string Severity, int Level, DateTime OnsetUtc, DateTime EndUtc, string Description);

public sealed record Species(string Slug, string Name, string Category, int PeakDay, double Width, double Peak, double[] Thresholds);

public static class WeatherModel
{
    private const double TwoPi = 2 * Math.PI;

    public static Weather At(double lat, double lon, DateTime utc)
    {
        double t = utc.Ticks / (double)TimeSpan.TicksPerHour;
        double phase = Hash01(lat, lon, 0, 1) * TwoPi;
        DateTime local = TimeZoneInfo.ConvertTimeFromUtc(utc, Places.ZoneAt(lat, lon));
        double hour = local.Hour + local.Minute / 60.0;
        double season = -Math.Cos(TwoPi * (local.DayOfYear - 15) / 365.25) * Math.Sign(lat == 0 ? 1 : lat);
        double noise = Hash01(lat, lon, (long)t, 2) * 2 - 1;

        double temperature = 28 - 0.38 * Math.Abs(lat) + season * (1 + 0.15 * Math.Abs(lat)) + 4.5 * Math.Sin(TwoPi * (hour - 9) / 24) +
                             2.5 * Math.Sin(TwoPi * t / (24 * 3.7) + phase) + 0.6 * noise;
        double cloud = Math.Clamp(50 + 55 * Math.Sin(TwoPi * t / (24 * 2.9) + 1.7 * phase) + 10 * noise, 0, 100);
        double humidity = Math.Clamp(55 + 0.3 * cloud - 15 * Math.Sin(TwoPi * (hour - 9) / 24) + 5 * noise, 15, 100);
        double probability = Math.Clamp((cloud - 55) * 2.2, 0, 100);
        double precipitation = probability > 50 ? Math.Round((probability - 50) / 25, 1) : 0;
        bool snow = temperature <= 0.5;
        double windCycle = Math.Sin(TwoPi * t / (24 * 3.3) + 2.3 * phase);
        double wind = Math.Max(0, 5 + 25 * (0.5 + 0.5 * windCycle) + 3 * noise);
        double sunAltitude = Astronomy.SunAltitude(utc, lat, lon);
        double visibility = humidity >= 97 ? 800 : precipitation > 1 ? 5000 : 24140;

        int code = precipitation > 0
            ? probability >= 95 && temperature > 15 ? 95
            : snow ? precipitation < 0.5 ? 71 : precipitation < 1.2 ? 73 : 75
            : precipitation < 0.2 ? 51 : precipitation < 0.5 ? 61 : precipitation < 1.2 ? 63 : 65
            : visibility < 1000 ? 45
            : cloud < 20 ? 0 : cloud < 50 ? 1 : cloud < 80 ? 2 : 3;

        return new Weather(
            Temperature: Math.Round(temperature, 1),
            Humidity: Math.Round(humidity),
            DewPoint: Math.Round(DewPoint(temperature, humidity), 1),
            ApparentTemperature: Math.Round(temperature - 0.1 * wind + (temperature > 20 ? 0.05 * (humidity - 50) : 0), 1),
            PrecipitationProbability: Math.Round(probability),
            Precipitation: precipitation,
            Rain: snow ? 0 : Math.Round(precipitation * 0.7, 2),
            Showers: snow ? 0 : Math.Round(precipitation * 0.3, 2),
            Snowfall: snow ? Math.Round(precipitation * 0.7, 2) : 0,
            SnowDepth: temperature < 0 ? Math.Round(0.02 + 0.1 * cloud / 100, 2) : 0,
            WeatherCode: code,
            Pressure: Math.Round(1013 - 12 * windCycle, 1),
            CloudCover: Math.Round(cloud),
            Visibility: visibility,
            WindSpeed: Math.Round(wind, 1),
            WindDirection: Math.Round(((240 + 70 * Math.Sin(TwoPi * t / (24 * 4.1) + phase)) % 360 + 360) % 360),
            WindGust: Math.Round(wind * 1.5, 1),
            UvIndex: sunAltitude > 0 ? Math.Round(11 * Math.Sin(sunAltitude * Math.PI / 180) * (1 - 0.6 * cloud / 100), 1) : 0,
            IsDay: sunAltitude > -0.833,
            SoilMoisture9To27: Math.Round(0.25 + 0.1 * Math.Sin(TwoPi * t / (24 * 20) + phase), 3),
            SoilMoisture27To81: Math.Round(0.3 + 0.08 * Math.Sin(TwoPi * t / (24 * 30) + phase), 3));
    }

    /// <summary>
    /// Pollutant sub-indices on the US scale (0-500) and the European scale (0-100+); each index is
    /// the highest of its sub-indices.
    /// </summary>
    public static AirQuality AirAt(double lat, double lon, DateTime utc)
    {
        double t = utc.Ticks / (double)TimeSpan.TicksPerHour;
        DateTime local = TimeZoneInfo.ConvertTimeFromUtc(utc, Places.ZoneAt(lat, lon));
        double hour = local.Hour + local.Minute / 60.0;
        double level = (20 + 60 * Hash01(lat, lon, 0, 7)) * (1 + 0.4 * Math.Sin(TwoPi * t / (24 * 2.3) + Hash01(lat, lon, 0, 8) * TwoPi));
        double traffic = 1 + 0.5 * Math.Sin(TwoPi * (hour - 5) / 12);
        int pm25 = (int)Math.Round(level * (0.9 + 0.2 * Math.Sin(TwoPi * (hour - 8) / 24)));
        int pm10 = (int)Math.Round(level * 0.7);
        int no2 = (int)Math.Round(level * 0.6 * traffic);
        int o3 = (int)Math.Round(20 + 40 * Math.Max(0, Math.Sin(Math.PI * (hour - 8) / 10)));
        int so2 = (int)Math.Round(level * 0.2);
        int co = (int)Math.Round(level * 0.15);
        int Eu(int us) => (int)Math.Round(us * 0.55);
        return new AirQuality(new[] { pm25, pm10, no2, o3, so2, co }.Max(), pm25, pm10, no2, o3, so2, co,
            new[] { Eu(pm25), Eu(pm10), Eu(no2), Eu(o3), Eu(so2) }.Max(), Eu(pm25), Eu(pm10), Eu(no2), Eu(o3), Eu(so2));
    }

    /// <summary>
    /// The alerts the next 24 hours raise: strong gusts, thunderstorms, snow, frost, cold, heavy rain, heat.
    /// </summary>
    public static List<Alert> Alerts(double lat, double lon, DateTime utcNow)
    {
        DateTime start = new(utcNow.Year, utcNow.Month, utcNow.Day, utcNow.Hour, 0, 0, DateTimeKind.Utc);
        var hours = Enumerable.Range(0, 24).Select(h => (Utc: start.AddHours(h), W: At(lat, lon, start.AddHours(h)))).ToList();
        var alerts = new List<Alert>();

        void Rule(Func<Weather, bool> holds, string name, string nameDe, string severity, int level, string description)
        {
            var hits = hours.Where(h => holds(h.W)).ToList();
            if (hits.Count > 0)
                alerts.Add(new Alert(name, nameDe, severity, level, hits[0].Utc, hits[^1].Utc.AddHours(1), description));
        }

        Rule(w => w.WindGust >= 60, "High Wind Warning", "STURMBÖEN", "Severe", 2, "Gusts of 60 km/h or more are expected.");
        Rule(w => w.WindGust is >= 40 and < 60, "Wind Advisory", "WINDBÖEN", "Moderate", 1, "Gusts of 40 to 60 km/h are expected.");
        Rule(w => w.WeatherCode >= 95, "Severe Thunderstorm Watch", "GEWITTER", "Severe", 2, "Thunderstorms are expected.");
        if (hours.Sum(h => h.W.Snowfall) >= 2)
            Rule(w => w.Snowfall > 0, "Winter Weather Advisory", "SCHNEEFALL", "Moderate", 1, "Two centimetres of snow or more are expected.");
        Rule(w => w.Temperature <= -10, "Extreme Cold Warning", "STRENGER FROST", "Severe", 2, "Temperatures of -10 °C or lower are expected.");
        Rule(w => w.Temperature is > -10 and <= 0, "Freeze Warning", "FROST", "Minor", 1, "Temperatures at or below freezing are expected.");
        if (hours.Sum(h => h.W.Rain + h.W.Showers) >= 20)
            Rule(w => w.Rain > 0, "Flood Watch", "DAUERREGEN", "Moderate", 2, "Twenty millimetres of rain or more are expected.");
        Rule(w => w.Temperature >= 35, "Heat Advisory", "HITZE", "Moderate", 10, "Temperatures of 35 °C or higher are expected.");
        return alerts;
    }

    public static readonly Species[] PollenSpecies =
    [
        new("alder", "Alder", "tree", 60, 20, 400, [15, 90, 1500]),
        new("hazel", "Hazel", "tree", 45, 20, 200, [15, 90, 1500]),
        new("birch", "Birch", "tree", 110, 15, 1800, [15, 90, 1500]),
        new("oak", "Oak", "tree", 125, 15, 600, [15, 90, 1500]),
        new("pine", "Pine", "tree", 145, 15, 900, [15, 90, 1500]),
        new("timothy", "Timothy grass", "grass", 170, 25, 250, [5, 20, 200]),
        new("poa", "Meadow grass", "grass", 160, 25, 150, [5, 20, 200]),
        new("urtica", "Nettle", "weed", 200, 35, 300, [10, 50, 500]),
        new("artemisia", "Mugwort", "weed", 215, 15, 120, [10, 50, 500]),
        new("ambrosia", "Ragweed", "weed", 245, 15, 500, [10, 50, 500])
    ];

    /// <summary>
    /// Grains/m³ of a species on a day: a seasonal curve (half a year later south of the equator)
    /// scaled by the place and varied by the day.
    /// </summary>
    public static double Pollen(Species species, double lat, double lon, DateOnly day)
    {
        int dayOfYear = (day.DayOfYear + (lat < 0 ? 182 : 0) - 1) % 365 + 1;
        double distance = Math.Min(Math.Abs(dayOfYear - species.PeakDay), 365 - Math.Abs(dayOfYear - species.PeakDay));
        double place = 0.5 + Hash01(lat, lon, species.PeakDay, 11);
        double daily = 0.7 + 0.3 * Hash01(lat, lon, day.DayNumber, species.PeakDay);
        return Math.Round(species.Peak * Math.Exp(-Math.Pow(distance / species.Width, 2)) * place * daily, 1);
    }

    public static string RiskLevel(double value, double[] thresholds) =>
        value < thresholds[0] ? "low" : value < thresholds[1] ? "moderate" : value < thresholds[2] ? "high" : "very high";

    /// <summary>
    /// Dew point (°C) from temperature and relative humidity (Magnus formula).
    /// </summary>
    public static double DewPoint(double temperature, double humidity)
    {
        double gamma = Math.Log(Math.Max(humidity, 1) / 100) + 17.625 * temperature / (243.04 + temperature);
        return 243.04 * gamma / (17.625 - gamma);
    }

    /// <summary>
    /// A repeatable number in [0, 1) from a place, a step and a channel.
    /// </summary>
    public static double Hash01(double lat, double lon, long step, int channel)
    {
        ulong x = (ulong)(long)Math.Round(lat * 1000) * 0x9E3779B97F4A7C15UL ^ (ulong)(long)Math.Round(lon * 1000) * 0xC2B2AE3D27D4EB4FUL ^
                  (ulong)step * 0x165667B19E3779F9UL ^ (ulong)channel * 0xD6E8FEB86659FD93UL;
        x ^= x >> 30; x *= 0xBF58476D1CE4E5B9UL; x ^= x >> 27; x *= 0x94D049BB133111EBUL; x ^= x >> 31;
        return (x >> 11) / (double)(1UL << 53);
    }
}
