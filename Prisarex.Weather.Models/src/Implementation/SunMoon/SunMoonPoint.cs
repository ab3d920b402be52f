using Prisarex.Weather.Models.Services.Astronomy.Response;

namespace Prisarex.Weather.Models.Implementation.SunMoon;

/// <summary>
/// Today's sun and moon times at the location, kept as the services wrote them.
/// </summary>
public class SunMoonPoint
{
    /// <summary>
    /// Takes the sun times from the sunrise/sunset answer; null leaves them for the caller.
    /// </summary>
    public SunMoonPoint(SunriseSunsetResponse? sun)
    {
        Sunrise = sun?.Results?.Sunrise;
        Sunset = sun?.Results?.Sunset;
        DayLength = sun?.Results?.DayLength;
        GoldenHour = sun?.Results?.GoldenHour;
    }

    public string? Sunrise { get; set; }
    public string? Sunset { get; set; }
    public string? DayLength { get; set; }
    public string? GoldenHour { get; set; }
    public string? Moonrise { get; set; }
    public string? Moonset { get; set; }
    public string? MoonPhase { get; set; }
    public string? MoonIlluminationPercentage { get; set; }
}
