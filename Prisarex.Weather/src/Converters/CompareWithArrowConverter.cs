using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Prisarex.Weather.Converters
{
    /// <summary>
    /// A multi-value converter that compares two nullable <c>double</c> values and selects an image URI
    /// to indicate whether the first value is greater than, less than, or equal to the second.
    /// </summary>
    /// <remarks>
    /// This converter expects a collection of two values:
    /// <list type="bullet">
    /// <item><description><c>values[0]</c>: The current reading (nullable <c>double</c>).</description></item>
    /// <item><description><c>values[1]</c>: The comparison reading (nullable <c>double</c>).</description></item>
    /// </list>
    /// It returns an image URI pointing to one of the following:
    /// <list type="bullet">
    /// <item><description><c>arrow-down.svg</c> if the first value is greater.</description></item>
    /// <item><description><c>arrow-up.svg</c> if the first value is less.</description></item>
    /// <item><description><c>equal.svg</c> if the values are equal.</description></item>
    /// </list>
    /// This converter is intended to be used for visually indicating changes in threshold values.
    /// </remarks>
    public sealed class CompareWithArrowConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts a pair of nullable <c>double</c> values into an image URI that indicates their relative comparison.
        /// </summary>
        /// <param name="values">
        /// A collection containing exactly two nullable <c>double</c> values:
        /// <list type="number">
        /// <item><description><c>values[0]</c>: The current value to evaluate.</description></item>
        /// <item><description><c>values[1]</c>: The value to compare against.</description></item>
        /// </list>
        /// </param>
        /// <param name="targetType">The expected target type, typically <see cref="string"/> for an image path.</param>
        /// <param name="parameter">Optional converter parameter. Not used in this implementation.</param>
        /// <param name="culture">Culture information used during conversion.</param>
        /// <returns>
        /// A URI pointing to an Avalonia resource indicating:
        /// <list type="bullet">
        /// <item><description>Downward arrow if <c>current &gt; compare</c></description></item>
        /// <item><description>Upward arrow if <c>current &lt; compare</c></description></item>
        /// <item><description>Equal sign if <c>current == compare</c></description></item>
        /// </list>
        /// If fewer than two values are supplied, an empty <see cref="string"/> is returned.
        /// </returns>
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            // Require exactly two values: [current, compare]
            if (values.Count < 2)
                return "";

            // Avalonia passes nulls or unset values here while a source is still unbound. Both of
            // these are rejected as cast errors, so the null handling in GetArrowImage is never
            // reached from this path.
            if (values[0] is not double || values[1] is not double)
                return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);

            // The casts cannot fail here, because both values have just been checked to be boxed
            // doubles.
            var current = (double?)values[0];
            var compare = (double?)values[1];

            return GetArrowImage(current, compare);
        }

        /// <summary>
        /// Back conversion is not supported by this converter, since it produces a derived visual element
        /// and cannot be inverted back into numeric values.
        /// </summary>
        /// <param name="value">The image URI value.</param>
        /// <param name="targetType">The target binding type.</param>
        /// <param name="parameter">Optional converter parameter. Not used in this implementation.</param>
        /// <param name="culture">Culture information used during conversion.</param>
        /// <returns>
        /// Always returns a <see cref="BindingNotification"/> with <see cref="BindingErrorType.Error"/>
        /// because back conversion is not supported.
        /// </returns>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            new BindingNotification(new NotSupportedException(), BindingErrorType.Error);

        /// <summary>
        /// Determines which arrow URI to use based on the comparison of the two nullable values.
        /// </summary>
        /// <param name="current">The current numeric value, which may be <c>null</c>.</param>
        /// <param name="compare">The comparison value, which may be <c>null</c>.</param>
        /// <returns>
        /// A URI path for "arrow-down.svg" if <c>current &gt; compare</c>,  
        /// a URI path for "arrow-up.svg" if <c>current &lt; compare</c>,  
        /// a URI path for "equal.svg" if <c>current == compare</c>,  
        /// or an empty string if either value is <c>null</c>.
        /// </returns>
        private static string GetArrowImage(double? current, double? compare)
        {
            // With nullable operands, a null would make both comparisons false and fall through to
            // the equal sign. This early return shows nothing instead.
            if (current == null || compare == null) return "";

            string path;

            // The arrow points opposite to the difference. When current exceeds compare, the down
            // arrow is shown.
            if (current > compare)
                path = "/Resources/arrow-down.svg";
            else if (current < compare)
                path = "/Resources/arrow-up.svg";
            else
                path = "/Resources/equal.svg";

            return path;
        }
    }
}
