/*
 * Converts a bool binding value to Visible or Collapsed, and back, where Hidden maps to false.
 * ProvideValue returns the converter itself, so XAML can use it inline as a markup extension.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;


namespace Prisarex.AstronomyV2.UI.Converters
{
		public class BoolToVisibilityConverter : MarkupExtension, IValueConverter
		{

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{

				Visibility retVal = Visibility.Collapsed;
				// A null or non-bool value throws on this cast.
				bool fVal = (bool)value;
				if (fVal)
				{
					retVal = Visibility.Visible;
				}
				return retVal;
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				Visibility val = (Visibility)value;
				return val == Visibility.Visible;
			}

			public override object ProvideValue(IServiceProvider serviceProvider)
			{
				return this;
			}


		}
}
