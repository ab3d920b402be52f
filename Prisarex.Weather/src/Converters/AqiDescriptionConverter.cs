/*
 * Picks a localized air-quality description for a multi-binding from two bound values: an integer
 * index and an AqiTypes scale. Convert checks the inputs, and GetDescription maps the index to a
 * band-specific resource key read from LocalizationService.Instance. The conversion works one way
 * only.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using Prisarex.Weather.Models;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Converters;

public sealed class AqiDescriptionConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        // Exactly two bound values are required, and any other count yields null rather than
        // fallback text.
        if (values.Count != 2)
            return null;

        // A non-int index or a missing scale, such as an unset binding, falls back to the unknown
        // description.
        if (values[0] is not int aqi || values[1] is not AqiTypes aqiType)
            return LocalizationService.Instance["AqiUnknownDesc"];

        return GetDescription(aqi, aqiType);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    private static string GetDescription(int aqi, AqiTypes aqiType)
    {
        // US bands use inclusive upper bounds and EU bands exclusive ones, so 50 is still good on
        // the US scale while 20 is already fair on the EU scale. Negative indexes land in the
        // first band.
        return aqiType switch
        {
            AqiTypes.US => aqi switch
            {
                <= 50 => LocalizationService.Instance["AqiUsGoodDesc"],
                <= 100 => LocalizationService.Instance["AqiUsModerateDesc"],
                <= 150 => LocalizationService.Instance["AqiUsUnhealthySensitiveDesc"],
                <= 200 => LocalizationService.Instance["AqiUsUnhealthyDesc"],
                <= 300 => LocalizationService.Instance["AqiUsVeryUnhealthyDesc"],
                _ => LocalizationService.Instance["AqiUsHazardousDesc"],
            },
            AqiTypes.EU => aqi switch
            {
                < 20 => LocalizationService.Instance["AqiEuGoodDesc"],
                < 40 => LocalizationService.Instance["AqiEuFairDesc"],
                < 60 => LocalizationService.Instance["AqiEuModerateDesc"],
                < 80 => LocalizationService.Instance["AqiEuPoorDesc"],
                < 100 => LocalizationService.Instance["AqiEuVeryPoorDesc"],
                _ => LocalizationService.Instance["AqiEuExtremelyPoorDesc"],
            },
            _ => LocalizationService.Instance["AqiUnknownDesc"]
        };
    }
}
