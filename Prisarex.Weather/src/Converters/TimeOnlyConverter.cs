using System.Globalization;
using Avalonia.Data.Converters;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Converters;

/// <summary>
/// An hour of the hourly strip: "Now" for the current hour, else its time in the preferred format.
/// </summary>
public sealed class TimeOnlyConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        if (values.Count != 3 || values[0] is not DateTime dateTime)
            return "-";

        if (values[2] is true)
            return LocalizationService.Instance["Now"];

        var timeFormat = values[1] as TimeFormatUnits? ?? default;
        return CultureDateTimeHelper.FormatDateTime(dateTime, DateTimeFormats.TimeOnly,
            LocalizationService.Instance.CurrentCulture, timeFormat);
    }
}
