using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using Prisarex.Weather.Helpers;

namespace Prisarex.Weather.Converters;

/// <summary>
/// Converts a resource path string to an Avalonia Bitmap using embedded resources.
/// </summary>
public sealed class StringToBitmapConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A null or empty name, or a target that cannot hold a Bitmap, yields null rather than an
        // error.
        if (value is not string stringName
            || string.IsNullOrEmpty(stringName)
            || !targetType.IsAssignableFrom(typeof(Bitmap)))
        {
            return null;
        }

        // A failed load also returns null, so a bad resource name shows no image instead of
        // throwing into the binding.
        try
        {
            return ImageHelper.LoadFromResource(new Uri($"avares://Prisarex.Weather/{stringName}"));
        }
        catch (Exception)
        {
            return null;
        }
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => new BindingNotification(new NotSupportedException(), BindingErrorType.Error);
}
