/*
 * Produces a short localized air-quality status label for a multi-binding from an integer index
 * and an AqiTypes scale. It follows the same bands as the description converter but reads status
 * keys. Both scales share keys such as good and moderate.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using System; 
using System.Collections.Generic;
using System.Globalization;
using Prisarex.Weather.Models;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Converters;

public sealed class AqiStatusConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        // Any count other than two bound values yields null.
        if (values.Count != 2)
            return null;

        // A non-int index or a missing scale shows the unknown status.
        if (values[0] is not int aqi || values[1] is not AqiTypes aqiType)
            return LocalizationService.Instance["AqiUnknown"];

        return GetStatus(aqi, aqiType);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    private static string GetStatus(int aqi, AqiTypes aqiType)
    {
        // Because the scales share keys, an EU index of 45 (below 60) and a US index of 75 (up to
        // 100) both show the moderate label. US values above 300 and EU values from 100 up take
        // the last band.
        return aqiType switch
        {
            AqiTypes.US => aqi switch
            {
                <= 50 => LocalizationService.Instance["AqiGood"],
                <= 100 => LocalizationService.Instance["AqiModerate"],
                <= 150 => LocalizationService.Instance["AqiUnhealthySensitive"],
                <= 200 => LocalizationService.Instance["AqiUnhealthy"],
                <= 300 => LocalizationService.Instance["AqiVeryUnhealthy"],
                _ => LocalizationService.Instance["AqiHazardous"]
            },
            AqiTypes.EU => aqi switch
            {
                < 20 => LocalizationService.Instance["AqiGood"],
                < 40 => LocalizationService.Instance["AqiFair"],
                < 60 => LocalizationService.Instance["AqiModerate"],
                < 80 => LocalizationService.Instance["AqiPoor"],
                < 100 => LocalizationService.Instance["AqiVeryPoor"],
                _ => LocalizationService.Instance["AqiExtremelyPoor"]
            },
            _ => LocalizationService.Instance["AqiUnknown"]
        };
    }
}
