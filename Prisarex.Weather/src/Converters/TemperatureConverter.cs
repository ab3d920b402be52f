using System.Globalization;
using Avalonia.Data.Converters;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;

namespace Prisarex.Weather.Converters;

/// <summary>
/// A temperature in °C and the preferred unit to the whole-degree text ("21°").
/// </summary>
public sealed class TemperatureConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        => values.Count == 2
            ? ConversionHelper.FormatTemperature(values[0] as double?, values[1] as TemperatureUnits?, useMinMaxFormat: true)
            : "-";
}
