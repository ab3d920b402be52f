using System.Globalization;
using Avalonia.Data.Converters;

namespace Prisarex.Weather.Converters;

/// <summary>
/// True when the two bound values are equal: checks the radio button of the selected enum value
/// (EnumRadioButtonItemTemplate).
/// </summary>
public sealed class EqualsMultiConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        => values.Count == 2 && Equals(values[0], values[1]);
}
