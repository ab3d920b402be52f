using Avalonia.Data.Converters;
using Avalonia.Input;
using System;
using System.Globalization;

namespace Prisarex.Weather.Converters
{
    /// <summary>
    /// A <see cref="IValueConverter"/> that converts a <see cref="bool"/> value
    /// into an appropriate Avalonia <see cref="Cursor"/> instance.
    /// </summary>
    /// <remarks>
    /// This converter is typically used for controlling mouse cursor appearance based on input state
    /// (e.g., during drag or pan operations).
    /// 
    /// Conversion logic:
    /// - <c>true</c>: Returns a <see cref="Cursor"/> with type <see cref="StandardCursorType.Hand"/>.
    /// - <c>false</c>: Returns a <see cref="Cursor"/> with type <see cref="StandardCursorType.Arrow"/>.
    /// 
    /// Example usage in XAML:
    /// <code>
    /// &lt;Border Cursor="{Binding CanMoveMap, Converter={StaticResource BoolToCursorConverter}}" /&gt;
    /// </code>
    /// 
    /// This supports UI feedback for allowing or disallowing interactive behavior.
    /// </remarks>
    public sealed class BoolToCursorConverter : IValueConverter
    {
        /// <summary>
        /// Converts a <see cref="bool"/> value to a corresponding Avalonia <see cref="Cursor"/>.
        /// </summary>
        /// <param name="value">The source value to convert.</param>
        /// <param name="targetType">The type of the binding target property (typically <see cref="Cursor"/>).</param>
        /// <param name="parameter">An optional parameter. Not used.</param>
        /// <param name="culture">The culture to use in the converter. Not used.</param>
        /// <returns>
        /// A <see cref="Cursor"/> with type <see cref="StandardCursorType.Hand"/> if the value is <c>true</c>;  
        /// otherwise, a <see cref="Cursor"/> with type <see cref="StandardCursorType.Arrow"/>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is true ? new Cursor(StandardCursorType.Hand) : new Cursor(StandardCursorType.Arrow);

        /// <summary>
        /// ConvertBack is not supported for this converter.
        /// </summary>
        /// <param name="value">The cursor value.</param>
        /// <param name="targetType">The expected source type.</param>
        /// <param name="parameter">An optional parameter.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Always throws <see cref="NotSupportedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();

        /// <summary>
        /// A singleton instance of <see cref="BoolToCursorConverter"/>.
        /// </summary>
        public static readonly BoolToCursorConverter Instance = new();
    }
}
