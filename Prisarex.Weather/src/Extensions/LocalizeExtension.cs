/*
 * Lets markup show a localized string by key that can refresh when the language changes.
 * ProvideValue returns a one-way binding to LocalizationService.Instance.CurrentCulture with a
 * cached per-key LocalizationConverter. Each time the binding sees that property change, the
 * converter ignores the culture value and looks its key up in the service again.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Extensions
{
    public class LocalizeExtension : MarkupExtension
    {
        private readonly string _key;

        public LocalizeExtension(string key)
        {
            _key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Cache per key
            var converter = ConverterCache.GetOrAdd(
                _key,
                static k => new LocalizationConverter(k));

            var localizedStringBinding =
                new Binding
                {
                    Source = LocalizationService.Instance,
                    Path = nameof(LocalizationService.CurrentCulture),
                    Mode = BindingMode.OneWay,
                    Converter = converter
                };

            return localizedStringBinding;
        }

        private static readonly ConcurrentDictionary<string, LocalizationConverter> ConverterCache = new();
    }

    internal sealed class LocalizationConverter : IValueConverter
    {
        private readonly string _key;

        public LocalizationConverter(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Both the bound culture value and the culture argument are ignored, so the text comes
        /// from the service indexer alone.
        /// </summary>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            return LocalizationService.Instance[_key];
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
