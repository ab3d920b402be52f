using System.Globalization;
using Avalonia.Data.Converters;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Converters;

/// <summary>
/// An alert's event name as its title; an alert without one is titled "Weather Alert".
/// </summary>
public sealed class WeatherEventWarningConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value is string { Length: > 0 } eventName ? eventName : LocalizationService.Instance["WeatherAlert"];

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
