using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;

namespace Prisarex.Weather.Converters;

/// <summary>
/// The header colour of an alert by its severity.
/// </summary>
public sealed class SeverityToBrushConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value switch
    {
        WeatherAlertSeverity.Extreme => new SolidColorBrush(Color.Parse("#B71C1C")),
        WeatherAlertSeverity.Severe => new SolidColorBrush(Color.Parse("#E65100")),
        WeatherAlertSeverity.Moderate => new SolidColorBrush(Color.Parse("#F9A825")),
        WeatherAlertSeverity.Minor => new SolidColorBrush(Color.Parse("#1565C0")),
        _ => Brushes.Gray
    };

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
