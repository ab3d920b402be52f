using System;
using System.Collections.Concurrent;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Converters;

/// <summary>
/// Maps a WMO weather code + IsDayTime to the correct icon image.
/// Icons are loaded from embedded avares:// resources and cached.
/// </summary>
public sealed class WeatherStatusConverter : IValueConverter
{
    /// <summary>
    /// Keyed by image name, so codes that map to the same icon, such as 31 through 35, share one
    /// Bitmap. Nothing here ever removes entries.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Bitmap> BitmapCache = new();
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is null)
        {
            return AvaloniaProperty.UnsetValue;
        }

        if (value is not BaseForecastPoint forecast)
        {
            return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);
        }

        return GetForecastImage(forecast);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => new BindingNotification(new NotSupportedException(), BindingErrorType.Error);

    private static Bitmap GetForecastImage(BaseForecastPoint forecast)
    {
        string imageName = GetImageName(forecast);
        // Under concurrent first requests for a name, GetOrAdd may run the loader more than once,
        // but it stores only one result. Errors from loading are not caught here.
        return BitmapCache.GetOrAdd(imageName, name =>
            ImageHelper.LoadFromResource(new Uri($"avares://Prisarex.Weather/Resources/Weather_images/{name}.png")));
    }

    /// <summary>
    /// Only codes 0 to 3 differ by day and night. For example, code 2 at night gives
    /// 36_partly_cloudy_night_color. A null forecast or an unlisted code falls through to
    /// 28_NA_color.
    /// </summary>
    private static string GetImageName(BaseForecastPoint? forecast)
        => forecast?.WeatherCode switch
        {
            0  => forecast.IsDayTime ? "01_sunny_color" : "02_moon_stars_color",
            1 or 2 => forecast.IsDayTime ? "35_partly_cloudy_daytime_color" : "36_partly_cloudy_night_color",
            3  => forecast.IsDayTime ? "04_sun_cloudy_color" : "05_moon_cloudy_color",
            30 => "38_blowing_sand_color",
            31 or 32 => "39_sandstorm_color",
            33 or 34 or 35 => "39_sandstorm_color",
            45 => "43_light_fog_color",
            48 => "15_fog_color",
            51 or 53 or 55 => "45_drizzle_color",
            56 or 57 => "44_freezing_rain_color",
            61 => "09_light_rain_color",
            63 => "10_moderate_rain_color",
            65 => "11_heavy_rain_color",
            66 => "44_freezing_rain_color",
            67 => "44_freezing_rain_color",
            71 or 77 => "17_light_snow_color",
            73 => "18_moderate_snow_color",
            75 => "19_heavy_snow_color",
            80 => "09_light_rain_color",
            81 => "10_moderate_rain_color",
            82 => "13_heavy_rainstorm_color",
            85 => "18_moderate_snow_color",
            86 => "21_heavy_snowstorm_color",
            95 => "14_thunderstorm_color",
            96 or 99 => "16_hail_color",
            _ => "28_NA_color"
        };
}
