using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace Prisarex.Weather.Converters;

/// <summary>
/// The colour of a pollen risk level ("Low", "Moderate", "High", "Very High"); others are gray.
/// </summary>
public sealed class PollenRiskToBrushConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => (value as string)?.Replace(" ", string.Empty).ToLowerInvariant() switch
        {
            "low" or "verylow" => new SolidColorBrush(Color.Parse("#2E7D32")),
            "moderate" or "medium" => new SolidColorBrush(Color.Parse("#F9A825")),
            "high" => new SolidColorBrush(Color.Parse("#E65100")),
            "veryhigh" => new SolidColorBrush(Color.Parse("#B71C1C")),
            _ => Brushes.Gray
        };

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
