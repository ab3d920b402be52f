/*
 * Turns the hourly forecast into display strings for a precipitation widget. UpdateValues picks
 * the current hour and formats its total, rain, shower, snowfall and snow depth amounts with
 * ConversionHelper.FormatLength in the chosen distance unit. It publishes these through
 * change-notifying properties, replacing each tile with a new PrecipitationTile, and then sets a
 * caption naming the measurement unit.
 */
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.Precipitation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Widgets.Precipitation;

public class PrecipitationWidgetViewModel : ModelBase
{
    /// <summary>
    /// Passed as the third FormatLength argument in every call, while MeasurementText names the
    /// unit separately.
    /// </summary>
    private const bool ShowUnit = false;

    private string? _dailyTotalPrecipitation;
    private PrecipitationTile? _rainTile;
    private PrecipitationTile? _showerTile;
    private PrecipitationTile? _snowFallTile;
    private PrecipitationTile? _snowDepthTile;
    private string? _measurementText;

    public string? DailyTotalPrecipValue
    {
        get => _dailyTotalPrecipitation;
        private set => NotifyOfChange(value, ref _dailyTotalPrecipitation);
    }

    public PrecipitationTile? RainTile
    {
        get => _rainTile;
        private set => NotifyOfChange(value, ref _rainTile);
    }

    public PrecipitationTile? ShowerTile
    {
        get => _showerTile;
        private set => NotifyOfChange(value, ref _showerTile);
    }

    public PrecipitationTile? SnowFallTile
    {
        get => _snowFallTile;
        private set => NotifyOfChange(value, ref _snowFallTile);
    }

    public PrecipitationTile? SnowDepthTile
    {
        get => _snowDepthTile;
        private set => NotifyOfChange(value, ref _snowDepthTile);
    }

    public string? MeasurementText
    {
        get => _measurementText;
        private set => NotifyOfChange(value, ref _measurementText);
    }

    /// <summary>
    /// A null distanceUnit falls back to the enum's default value. A null or empty array returns
    /// before any property is set, so earlier values stay displayed.
    /// </summary>
    public void UpdateValues(HourlyForecastPoint[]? hours, DistanceUnits? distanceUnit)
    {
        var unit = distanceUnit.GetValueOrDefault();

        if (hours == null || hours.Length is 0)
        {
            return;
        }

        // Array.Find returns the first hour flagged IsCurrent, so later flagged hours are ignored.
        // With no flagged hour the method returns and nothing is updated.
        var current = Array.Find(hours, x => x.IsCurrent);

        if (current == null)
        {
            return;
        }

        // Daily precip total
        DailyTotalPrecipValue = current.Precipitation != null ? ConversionHelper.FormatLength(current.Precipitation, unit, ShowUnit) : ConversionHelper.FormatLength(0, unit, ShowUnit);

        // === Rain tile ===
        var mm = current.Rain != null ? ConversionHelper.FormatLength(current.Rain, unit, ShowUnit) : ConversionHelper.FormatLength(0, unit, ShowUnit);

        // Missing amounts are formatted as 0, so a tile shows a zero value rather than an empty
        // one.
        RainTile = new PrecipitationTile
        (
            "Rain",
            mm,
            true
        );

        // === Shower tile ===
        var show = current.Showers != null ? ConversionHelper.FormatLength(current.Showers, unit, ShowUnit) : ConversionHelper.FormatLength(0, unit, ShowUnit);

        ShowerTile = new PrecipitationTile
        (
            "Showers",
            show,
            true
        );

        // === Snow tile ===

        // cm → mm for metric
        var snow = current.Snowfall != null ? ConversionHelper.FormatLength(current.Snowfall * 10, unit, ShowUnit) : ConversionHelper.FormatLength(0, unit, ShowUnit);

        // Snowfall is scaled by 10 before formatting in both unit systems, so 1.5 becomes 15.
        SnowFallTile = new PrecipitationTile
        (
            "Snow",
            snow,
            true
        );

        // === Snow depth tile ===
        var snowD = current.SnowDepth != null ? ConversionHelper.FormatLength(current.SnowDepth * 1000, unit, ShowUnit) : ConversionHelper.FormatLength(0, unit, ShowUnit);

        // Snow depth is scaled by 1000, so 0.25 becomes 250 before formatting.
        SnowDepthTile = new PrecipitationTile
        (
            "Depth",
            snowD,
            true
        );

        // Every unit other than Metric gets the inches caption.
        MeasurementText = unit == DistanceUnits.Metric ? "(Measured in millimeters)" : "(Measured in inches)";
    }
}
