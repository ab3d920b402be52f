using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Converters
{
    /// <summary>
    /// A multi-value converter that returns the day component of a date,
    /// with a special case for displaying "Today" if IsToday is true.
    /// </summary>
    public sealed class DayOnlyConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts a date and an IsToday boolean to either "Today"
        /// or the date's short day name and day number.
        /// </summary>
        /// <param name="values">
        /// The values from the binding source.
        /// Expected order: [value (DateOnly), IsToday (bool)].
        /// </param>
        /// <param name="targetType">The type of the binding target property (e.g., string).</param>
        /// <param name="parameter">An optional parameter (not used).</param>
        /// <param name="culture">The culture used for conversion.</param>
        /// <returns>
        /// The localized "Today" if IsToday is true.
        /// Otherwise, the date formatted as "ddd dd" in the current localization culture;
        /// <c>null</c> if not exactly two values are given, or a binding error if their types do not match.
        /// </returns>
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            // Any count other than two yields null, not a binding error.
            if (!values.Count.Equals(2))
                return null!;

            if (values[0] is DateOnly date && values[1] is bool isToday)
            {
                // The date is formatted with the app's localization culture, not the binding's
                // culture parameter, so day names follow the selected app language. The format
                // "ddd dd" gives an abbreviated weekday and a zero-padded day, for example "Mon
                // 05".
                return isToday ? LocalizationService.Instance["Today"] :
                date.ToString("ddd dd", LocalizationService.Instance.CurrentCulture);
            }

            return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);
        }

        /// <summary>
        /// ConvertBack is not supported by this converter.
        /// Returns a <see cref="BindingNotification"/> with <see cref="BindingErrorType.Error"/>.
        /// </summary>
        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            new BindingNotification(new NotSupportedException(), BindingErrorType.Error);
    }
}
