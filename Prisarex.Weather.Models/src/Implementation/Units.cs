using System.ComponentModel;

namespace Prisarex.Weather.Models.Implementation;

// Each Description is the suffix of the member's resource key, e.g. "TemperatureUnits_Celsius".

public enum TemperatureUnits
{
    [Description("Celsius")] Standard,
    [Description("Fahrenheit")] Fahrenheit
}

public enum TimeFormatUnits
{
    [Description("TwelveHr")] TwelveHour,
    [Description("TwentyFourHr")] Hour24
}

public enum DistanceUnits
{
    [Description("Metric")] Metric,
    [Description("Imperial")] Imperial
}

public enum BarometerUnits
{
    [Description("HPa")] Millibars,
    [Description("InHg")] InHg,
    [Description("MmHg")] MmHg
}

public enum WindSpeedUnits
{
    [Description("KmHr")] KmPerHour,
    [Description("Mph")] MilePerHour,
    [Description("MSec")] MPerSec,
    [Description("FtSec")] FtPerSec,
    [Description("Knots")] Knots
}

/// <summary>
/// A start and a length on a gauge, compared by value.
/// </summary>
public sealed record DoubleRange(double From, double To);
