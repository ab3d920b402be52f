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
    /// Converts a boolean value to a numeric opacity value for UI fade transitions or visual highlighting.
    /// </summary>
    /// <remarks>
    /// This converter is typically used to animate or toggle visibility and emphasis, such as in hover-enter/hover-leave
    /// transitions on forecast panels.
    /// 
    /// <para><strong>Conversion logic:</strong></para>
    /// - Returns <c>1.0</c> when the input is <c>true</c>
    /// - Returns <c>0.0</c> when the input is <c>false</c>
    /// 
    /// <para><strong>Example usage in XAML:</strong></para>
    /// <code>
    /// &lt;Border Opacity="{Binding IsHighlighted, Converter={StaticResource BoolToOpacityConverter}}" /&gt;
    /// </code>
    /// 
    /// <para><strong>Back Conversion:</strong></para>
    /// This converter does not support back conversion and will throw 
    /// <see cref="NotSupportedException"/> if used in two-way bindings.
    /// </remarks>
    public sealed class BoolToOpacityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a boolean value into a corresponding opacity value.
        /// </summary>
        /// <param name="value">The input value (expected to be a <see cref="bool"/>).</param>
        /// <param name="targetType">The binding target type (typically <c>double</c>).</param>
        /// <param name="parameter">Optional parameter. Not used.</param>
        /// <param name="culture">The culture to use in the conversion. Not used.</param>
        /// <returns>
        /// <c>1.0</c> if the input is <c>true</c>; otherwise, <c>0.0</c>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool isHighlighted && isHighlighted ? 1.0 : 0.0;

        /// <summary>
        /// This converter does not support two-way conversion.
        /// </summary>
        /// <param name="value">The opacity value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>Always throws <see cref="NotSupportedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
