using Avalonia.Data.Converters;
using System;
using System.Globalization;
using Prisarex.Weather.Models;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Converters
{
    /// <summary>
    /// A value converter that converts a language enum value to 
    /// its localized name according to the selected language.
    /// </summary>
    public class LanguageToLocalizedStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the selected Language Enum to a localized string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">An optional parameter.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The localized name of the language.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-Language input passes through as its string, and null stays null.
            if (value is not Language language)
                return value?.ToString();


            // Each key must exist in the localization resources. Any unlisted Language value,
            // including one added later, shows the English name.
            string key = language switch
            {
                Language.English => "English",
                Language.Spanish => "Spanish",
                Language.French => "French",
                Language.German => "German",
                Language.Italian => "Italian",
                Language.Portuguese => "Portuguese",
                Language.Chinese => "Chinese",
                Language.Hindi => "Hindi",
                Language.Arabic => "Arabic",
                Language.Japanese => "Japanese",
                Language.Persian => "Persian",
                _ => "English"
            };

            // The lookup runs on every conversion, so the text follows the current language only
            // when the binding is re-evaluated.
            return LocalizationService.Instance[key];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
