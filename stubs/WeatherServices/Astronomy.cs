// Stand-in for the sun and moon computations of the astronomy services: low-precision solar and lunar positions.
namespace WeatherServices;

public static class Astronomy
{
    private const double Rad = Math.PI / 180;

    /// <summary>
    /// Right ascension and declination (degrees) and ecliptic longitude of the sun at a UTC time.
    /// </summary>
    public static (double Ra, double Dec, double Lambda) Sun(DateTime utc)
    {
        double n = DaysSinceJ2000(utc);
        double l = 280.460 + 0.9856474 * n, g = (357.528 + 0.9856003 * n) * Rad;
        double lambda = Norm(l + 1.915 * Math.Sin(g) + 0.020 * Math.Sin(2 * g));
        return Equatorial(lambda, 0, n) is var (ra, dec) ? (ra, dec, lambda) : default;
    }

    /// <summary>
    /// Right ascension and declination (degrees) and ecliptic longitude of the moon at a UTC time.
    /// </summary>
    public static (double Ra, double Dec, double Lambda) Moon(DateTime utc)
    {
        double d = DaysSinceJ2000(utc);
        double lp = 218.316 + 13.176396 * d, mp = (134.963 + 13.064993 * d) * Rad, f = (93.272 + 13.229350 * d) * Rad;
        double lambda = Norm(lp + 6.289 * Math.Sin(mp)), beta = 5.128 * Math.Sin(f);
        return Equatorial(lambda, beta, d) is var (ra, dec) ? (ra, dec, lambda) : default;
    }

    /// <summary>
    /// Altitude (degrees) above the horizon of a body at the given place and time.
    /// </summary>
    public static double Altitude(double ra, double dec, DateTime utc, double lat, double lon)
    {
        double hourAngle = (Norm(280.46061837 + 360.98564736629 * DaysSinceJ2000(utc) + lon) - ra) * Rad;
        return Math.Asin(Math.Sin(lat * Rad) * Math.Sin(dec * Rad) + Math.Cos(lat * Rad) * Math.Cos(dec * Rad) * Math.Cos(hourAngle)) / Rad;
    }

    public static double SunAltitude(DateTime utc, double lat, double lon) { var s = Sun(utc); return Altitude(s.Ra, s.Dec, utc, lat, lon); }

    public static double MoonAltitude(DateTime utc, double lat, double lon) { var m = Moon(utc); return Altitude(m.Ra, m.Dec, utc, lat, lon); }

    /// <summary>
    /// The local times of the local day at which the altitude rises through and sets through
    /// <paramref name="horizon"/>, found minute by minute; null where it does not cross that day.
    /// </summary>
    public static (DateTime? Rise, DateTime? Set) Crossings(Func<DateTime, double> altitude, DateOnly day, TimeZoneInfo zone, double horizon)
    {
        DateTime start = Places.ToUtc(day.ToDateTime(TimeOnly.MinValue), zone);
        DateTime? rise = null, set = null;
        double previous = altitude(start) - horizon;
        for (int minute = 1; minute <= 1440; minute++)
        {
            DateTime utc = start.AddMinutes(minute);
            double current = altitude(utc) - horizon;
            if (previous < 0 && current >= 0) rise ??= TimeZoneInfo.ConvertTimeFromUtc(utc, zone);
            if (previous >= 0 && current < 0) set ??= TimeZoneInfo.ConvertTimeFromUtc(utc, zone);
            previous = current;
        }
        return (rise, set);
    }

    /// <summary>
    /// The local time of the sun's highest point on the local day.
    /// </summary>
    public static DateTime SolarNoon(DateOnly day, TimeZoneInfo zone, double lat, double lon)
    {
        DateTime start = Places.ToUtc(day.ToDateTime(TimeOnly.MinValue), zone);
        DateTime best = Enumerable.Range(0, 1440).Select(m => start.AddMinutes(m)).MaxBy(t => SunAltitude(t, lat, lon));
        return TimeZoneInfo.ConvertTimeFromUtc(best, zone);
    }

    /// <summary>
    /// Illuminated fraction of the moon (0..1) and whether it is waxing.
    /// </summary>
    public static (double Illumination, bool Waxing) MoonPhase(DateTime utc)
    {
        double elongation = Norm(Moon(utc).Lambda - Sun(utc).Lambda);
        return ((1 - Math.Cos(elongation * Rad)) / 2, elongation < 180);
    }

    private static (double Ra, double Dec) Equatorial(double lambda, double beta, double days)
    {
        double e = (23.439 - 0.0000004 * days) * Rad, l = lambda * Rad, b = beta * Rad;
        double ra = Math.Atan2(Math.Sin(l) * Math.Cos(e) - Math.Tan(b) * Math.Sin(e), Math.Cos(l)) / Rad;
        double dec = Math.Asin(Math.Sin(b) * Math.Cos(e) + Math.Cos(b) * Math.Sin(e) * Math.Sin(l)) / Rad;
        return (Norm(ra), dec);
    }

    private static double DaysSinceJ2000(DateTime utc) => (utc - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalDays;

    private static double Norm(double degrees) => ((degrees % 360) + 360) % 360;
}
