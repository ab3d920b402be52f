// Stand-in for the geocoding service's gazetteer: the places the stand-in knows, read from places.csv.
using System.Globalization;

namespace WeatherServices;

public sealed record Place(int Id, string Name, string County, string State, string Postcode, string CountryCode, string Country,
    double Latitude, double Longitude, string TimeZone, string Station, string StationName)
{
    public TimeZoneInfo Zone => TimeZoneInfo.FindSystemTimeZoneById(TimeZone);
}

public static class Places
{
    public static readonly IReadOnlyList<Place> All = Load();

    private static List<Place> Load()
    {
        using var reader = new StreamReader(typeof(Places).Assembly.GetManifestResourceStream("places.csv")!);
        var places = new List<Place>();
        while (reader.ReadLine() is { } line)
        {
            if (line.StartsWith('#') || line.Length == 0) continue;
            string[] f = line.Split(',');
            places.Add(new Place(int.Parse(f[0]), f[1], f[2], f[3], f[4], f[5], f[6],
                double.Parse(f[7], CultureInfo.InvariantCulture), double.Parse(f[8], CultureInfo.InvariantCulture), f[9], f[10], f[11]));
        }
        return places;
    }

    /// <summary>
    /// UTC of a local wall-clock time; a time the spring change skips counts as an hour later.
    /// </summary>
    public static DateTime ToUtc(DateTime local, TimeZoneInfo zone)
    {
        local = DateTime.SpecifyKind(local, DateTimeKind.Unspecified);
        return TimeZoneInfo.ConvertTimeToUtc(zone.IsInvalidTime(local) ? local.AddHours(1) : local, zone);
    }

    public static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
    {
        double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
        double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 2 * 6371.0 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }

    public static Place? Nearest(double lat, double lon, double withinKm) =>
        All.Select(p => (p, d: DistanceKm(lat, lon, p.Latitude, p.Longitude)))
            .Where(x => x.d <= withinKm).OrderBy(x => x.d).Select(x => x.p).FirstOrDefault();

    /// <summary>
    /// The zone of the nearest known place within 500 km, else the nautical zone of the longitude.
    /// </summary>
    public static TimeZoneInfo ZoneAt(double lat, double lon)
    {
        Place? near = Nearest(lat, lon, 500);
        if (near != null) return near.Zone;
        int hours = (int)Math.Round(lon / 15);
        // Etc/GMT zones count the other way round: Etc/GMT+5 is five hours behind UTC.
        return TimeZoneInfo.FindSystemTimeZoneById(hours == 0 ? "Etc/GMT" : $"Etc/GMT{(hours > 0 ? "-" : "+")}{Math.Abs(hours)}");
    }

    /// <summary>
    /// Places whose every word of the query is found in their name, county, state, postcode or
    /// country (case and accents ignored), nearest match first in list order.
    /// </summary>
    public static IEnumerable<Place> Search(string query, string? countryCodes)
    {
        string[] words = Fold(query).Split([' ', ','], StringSplitOptions.RemoveEmptyEntries);
        string[]? countries = countryCodes?.ToLowerInvariant().Split(',', StringSplitOptions.RemoveEmptyEntries);
        return All.Where(p => words.Length > 0 &&
                              (countries == null || countries.Contains(p.CountryCode)) &&
                              words.All(w => Fold($"{p.Name} {p.County} {p.State} {p.Postcode} {p.Country} {p.CountryCode}").Contains(w)));
    }

    private static string Fold(string text) =>
        new string(text.Normalize(System.Text.NormalizationForm.FormD)
            .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).ToLowerInvariant();
}
