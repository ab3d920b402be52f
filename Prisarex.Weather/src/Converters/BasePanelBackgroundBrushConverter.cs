using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Globalization;

namespace Prisarex.Weather.Converters
{
    /// <summary>
    /// Converts a boolean value indicating whether the current weather is not the user's location
    /// into a <see cref="IBrush"/> for the base panel background.
    /// </summary>
    /// <remarks>
    /// This converter resolves either the location warning background or 
    /// the default base panel background from the application's resource dictionary.
    /// It supports both <see cref="IBrush"/> and <see cref="Color"/> resources and falls back to transparency if absent.
    /// </remarks>
    public class BasePanelBackgroundBrushConverter : IValueConverter
    {
        /// <summary>
        /// Determines whether the supplied value is a boolean indicating a location mismatch.
        /// When <see langword="true"/>, the converter returns the brush for the location warning style;
        /// otherwise, it returns the standard base panel background.
        /// </summary>
        /// <param name="value">A boolean value representing whether the location is not the full user location.</param>
        /// <param name="targetType">The expected return type; typically <see cref="IBrush"/>.</param>
        /// <param name="parameter">An optional converter parameter. Not used in this implementation.</param>
        /// <param name="culture">Culture information used during conversion.</param>
        /// <returns>
        /// An <see cref="IBrush"/> corresponding to the current theme's base panel background or warning background;
        /// otherwise <see cref="Brushes.Transparent"/> if resources are unavailable.
        /// </returns>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            var fallback = Brushes.Transparent;

            // A non-bool value, including null, is reported as a binding error rather than
            // silently getting a background.
            if (value is not bool isNotFullLocation)
                return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);

            string resourceKey = isNotFullLocation
                ? "ThemeBackgroundWarningBrush"
                : "ThemeBasePanelBackground";

            // A missing resource gives a transparent panel instead of an exception, so the view
            // still renders without this theme key.
            if (!Application.Current!.Resources
                .TryGetResource(resourceKey, null, out var resource))
                return fallback;

            // A Color resource is wrapped in a new brush; any other resource type also falls back
            // to transparent.
            return resource switch
            {
                IBrush brush => brush,
                Color color => new SolidColorBrush(color),
                _ => fallback
            };
        }

        /// <summary>
        /// Converting back is not supported by this one-way converter.
        /// </summary>
        /// <param name="value">The value to convert back. Not used.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">An optional parameter.</param>
        /// <param name="culture">The culture information for conversion.</param>
        /// <returns>Always throws <see cref="NotSupportedException"/>.</returns>
        /// <exception cref="NotSupportedException">
        /// Always thrown because converting back from panel background to boolean is not possible.
        /// </exception>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
