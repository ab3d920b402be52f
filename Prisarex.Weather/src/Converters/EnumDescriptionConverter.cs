using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Prisarex.Weather.Converters
{
    /// <summary>
    /// A value converter that converts an enum value to its <see cref="DescriptionAttribute"/> text.
    /// </summary>
    public sealed class EnumDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// The cache is keyed by the boxed enum value, so equal values of the same enum type share
        /// an entry. It is never cleared, which is bounded by the number of enum members.
        /// </summary>
        private static readonly ConcurrentDictionary<Enum, string> DescriptionCache = new();

        /// <summary>
        /// Converts an enum value to its <see cref="DescriptionAttribute"/> text.
        /// If no description attribute is found, returns the enum value as a string.
        /// </summary>
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Non-enum input passes through as its string, and null stays null.
            if (value is not Enum enumValue)
                return value?.ToString();

            return DescriptionCache.GetOrAdd(enumValue, GetDescription);
        }

        /// <summary>
        /// Retrieves the description text from the <see cref="DescriptionAttribute"/> on an enum value.
        /// If no description attribute is found, returns the enum value name as a string.
        /// </summary>
        /// <param name="enumValue">The enum value to retrieve the description for.</param>
        /// <returns>The description text from the <see cref="DescriptionAttribute"/> or the enum value name.</returns>
        private static string GetDescription(Enum enumValue)
        {
            // For a combined flags value or a number with no named member, ToString gives no
            // single field name. GetField then returns null and the plain string is used.
            var enumName = enumValue.ToString();
            var description = enumValue.GetType()
                .GetField(enumName, BindingFlags.Static | BindingFlags.Public)
                ?.GetCustomAttribute<DescriptionAttribute>()?.Description;

            // A blank or whitespace description also falls back to the member name.
            return string.IsNullOrWhiteSpace(description) ? enumName : description;
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            new BindingNotification(new NotSupportedException(), BindingErrorType.Error);
    }
}
