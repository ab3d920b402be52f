using Prisarex.Weather.Configuration;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.SunMoon;
using Prisarex.Weather.Services.Caching;
using Microsoft.Extensions.Logging.Abstractions;

namespace Prisarex.Weather.Tests;

/// <summary>
/// The rules the screens rest on: unit conversions and the weighting of observation against
/// forecast by the station's distance.
/// </summary>
public class WeatherRulesTests
{
    [Theory]
    [InlineData(0d, TemperatureUnits.Standard, false, "0°C")]
    [InlineData(0d, TemperatureUnits.Fahrenheit, false, "32°F")]
    [InlineData(-40d, TemperatureUnits.Fahrenheit, true, "-40°")]
    [InlineData(null, TemperatureUnits.Standard, true, "-")]
    public void Temperature_is_converted_and_formatted(double? celsius, TemperatureUnits unit, bool minMax, string expected)
        => Assert.Equal(expected, ConversionHelper.FormatTemperature(celsius, unit, minMax));

    [Theory]
    [InlineData(36d, WindSpeedUnits.KmPerHour, 36d)]
    [InlineData(36d, WindSpeedUnits.MPerSec, 10d)]
    [InlineData(1.852d, WindSpeedUnits.Knots, 1d)]
    [InlineData(1.609344d, WindSpeedUnits.MilePerHour, 1d)]
    public void Wind_speed_is_converted_from_kilometres_per_hour(double kmh, WindSpeedUnits unit, double expected)
        => Assert.Equal(expected, ConversionHelper.ConvertWindSpeed(kmh, unit)!.Value, 6);

    [Theory]
    [InlineData(1013.25d, BarometerUnits.Millibars, "1,013 hPa")]
    [InlineData(1013.25d, BarometerUnits.InHg, "29.92 inHg")]
    [InlineData(1013.25d, BarometerUnits.MmHg, "760 mmHg")]
    public void Pressure_is_converted_from_hectopascals(double hpa, BarometerUnits unit, string expected)
    {
        using var _ = new CultureScope("en-US");
        Assert.Equal(expected, ((double?)hpa).FormatPressure(unit, true));
    }

    [Theory]
    [InlineData(25.4d, DistanceUnits.Imperial, "1.00 in")]
    [InlineData(2.54d, DistanceUnits.Metric, "2.5 mm")]
    public void Precipitation_is_shown_in_millimetres_or_inches(double mm, DistanceUnits unit, string expected)
    {
        using var _ = new CultureScope("en-US");
        Assert.Equal(expected, ConversionHelper.FormatLength(mm, unit, true));
    }

    [Theory]
    [InlineData(3d, 1.0, 20)]
    [InlineData(20d, 0.8, 30)]
    [InlineData(40d, 0.6, 30)]
    [InlineData(null, 1.0, 120)]
    public void Observation_weight_follows_the_station_distance(double? km, double observationWeight, int maxAgeMinutes)
    {
        var config = ConditionWeightingConfigFactory.CreateForDistance(km);
        Assert.Equal(observationWeight, config.ObservationWeight);
        Assert.Equal(maxAgeMinutes, config.MaxObservationAgeMinutes);
    }

    [Theory]
    [InlineData(0, "39.4301,-77.80416", true)]
    [InlineData(0, "52.52,13.405", false)]
    [InlineData(1, "39.4301,-77.80416", false)]
    public void Sun_and_moon_cache_holds_one_place_for_one_day(int savedDaysAgo, string place, bool hit)
    {
        // The tests' settings folder is set before ApplicationHelper first reads it.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Weather).TypeHandle);
        var file = Path.Combine(ApplicationHelper.CacheDirectory, "sunrisesunset_cache.json");
        new SunMoonCacheService("sunrisesunset_cache.json", NullLogger.Instance)
            .TrySave(new SunMoonPoint(null) { Sunrise = "07:23:00", MoonPhase = "FULL_MOON" }, "39.4301,-77.80416");
        var today = $"{DateTime.Today:yyyy-MM-dd}";
        File.WriteAllText(file, File.ReadAllText(file).Replace(today, $"{DateTime.Today.AddDays(-savedDaysAgo):yyyy-MM-dd}"));

        var loaded = new SunMoonCacheService("sunrisesunset_cache.json", NullLogger.Instance).TryLoad(place);

        Assert.Equal(hit, loaded?.MoonPhase == "FULL_MOON" && loaded.Sunrise == "07:23:00");
        Assert.Equal(hit, File.Exists(file));
    }

    private sealed class CultureScope : IDisposable
    {
        private readonly System.Globalization.CultureInfo _previous = System.Globalization.CultureInfo.CurrentCulture;

        public CultureScope(string name) => System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(name);

        public void Dispose() => System.Globalization.CultureInfo.CurrentCulture = _previous;
    }
}
