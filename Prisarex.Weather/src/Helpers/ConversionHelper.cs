using System.Globalization;
using Prisarex.Weather.Models.Implementation;

namespace Prisarex.Weather.Helpers;

/// <summary>
/// Converts the forecast's metric values (°C, mm, hPa, km/h) into the units the preferences hold,
/// and formats them for display in the current culture.
/// </summary>
public static class ConversionHelper
{
    private const double MillimetersPerInch = 25.4;

    /// <summary>
    /// "21°" (whole degrees); without the min/max format the unit letter follows: "21°C", "70°F".
    /// A missing value gives "-".
    /// </summary>
    public static string FormatTemperature(this double? value, TemperatureUnits? unit, bool useMinMaxFormat = false)
    {
        if (value is null)
            return "-";

        var fahrenheit = unit == TemperatureUnits.Fahrenheit;
        var converted = fahrenheit ? value.Value * 9 / 5 + 32 : value.Value;
        var text = $"{Math.Round(converted).ToString("n0", CultureInfo.CurrentCulture)}°";
        return useMinMaxFormat ? text : text + (fahrenheit ? "F" : "C");
    }

    public static string FormatTemperature(this double value, TemperatureUnits? unit, bool useMinMaxFormat = false)
        => FormatTemperature((double?)value, unit, useMinMaxFormat);

    /// <summary>
    /// Millimetres in the metric unit, inches otherwise; null stays null.
    /// </summary>
    public static double? FormatLengthValue(double? millimeters, DistanceUnits unit)
        => unit == DistanceUnits.Metric ? millimeters : millimeters / MillimetersPerInch;

    /// <summary>
    /// "2.5" mm or "0.10" in, with the unit when showUnit is set; a missing value gives "-".
    /// </summary>
    public static string FormatLength(double? millimeters, DistanceUnits unit, bool showUnit)
    {
        var value = FormatLengthValue(millimeters, unit);
        if (value is null)
            return "-";

        var metric = unit == DistanceUnits.Metric;
        var text = value.Value.ToString(metric ? "n1" : "n2", CultureInfo.CurrentCulture);
        return showUnit ? $"{text} {(metric ? "mm" : "in")}" : text;
    }

    /// <summary>
    /// Pressure from hPa: "1013" hPa, "29.92" inHg or "760" mmHg, with the unit when showUnit is
    /// set; a missing value gives "-".
    /// </summary>
    public static string FormatPressure(this double? hectopascals, BarometerUnits unit, bool showUnit = false)
    {
        if (hectopascals is null)
            return "-";

        var (value, format, name) = unit switch
        {
            BarometerUnits.InHg => (hectopascals.Value * 0.0295299830714, "n2", "inHg"),
            BarometerUnits.MmHg => (hectopascals.Value * 0.750061683, "n0", "mmHg"),
            _ => (hectopascals.Value, "n0", "hPa")
        };
        var text = value.ToString(format, CultureInfo.CurrentCulture);
        return showUnit ? $"{text} {name}" : text;
    }

    /// <summary>
    /// Wind speed from km/h into the chosen unit; null stays null.
    /// </summary>
    public static double? ConvertWindSpeed(double? kilometersPerHour, WindSpeedUnits? unit) => unit switch
    {
        WindSpeedUnits.MilePerHour => kilometersPerHour / 1.609344,
        WindSpeedUnits.MPerSec => kilometersPerHour / 3.6,
        WindSpeedUnits.FtPerSec => kilometersPerHour / 1.09728,
        WindSpeedUnits.Knots => kilometersPerHour / 1.852,
        _ => kilometersPerHour
    };
}
