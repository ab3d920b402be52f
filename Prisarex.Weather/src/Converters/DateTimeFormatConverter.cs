/*
 * Formats DateTime binding values as text, one-way only. Each call reads the current display
 * culture and the stored time-format preference, then passes both to the culture date-time helper.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Globalization;

using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Converters;

public sealed class DateTimeFormatConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Expect a DateTime value; return a placeholder for unknown
		if (value is not DateTime dt)
		{
			return "--";
		}

		CultureInfo displayCulture = CultureDateTimeHelper.GetDisplayCulture(LocalizationService.Instance.CurrentCulture);
		// Read on every call rather than cached, so a changed preference shows on the next
		// conversion; GetRequiredService throws if the store is not registered.
		TimeFormatUnits timeFormat = App.Host.Services.GetRequiredService<PreferencesStore>().SelectedTimeFormatUnit;

		// A parameter of any other type, or none, falls through to the helper's default format
		// (null).
		if (parameter is DateTimeFormats formatParam)
		{
			return CultureDateTimeHelper.FormatDateTime(dt, formatParam, displayCulture, timeFormat);
		}

		// Default format
		return CultureDateTimeHelper.FormatDateTime(dt, null, displayCulture, timeFormat);
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Not supported, always return an error notification
		return new BindingNotification(new NotSupportedException(), BindingErrorType.Error);
	}
}
