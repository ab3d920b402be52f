/*
 * Turns a bound AddressLocationModel into display text through its ToAddressString call, for
 * one-way bindings. Any other value, including null, yields null, and converting back reports a
 * binding error instead of throwing.
 */
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Globalization;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation.Geocoding;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Converters;

public sealed class AddressLocationModelToDisplayTextConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is AddressLocationModel m 
            ? m.ToAddressString() 
            : null;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return new BindingNotification(new NotSupportedException(), BindingErrorType.Error);
    }
}
