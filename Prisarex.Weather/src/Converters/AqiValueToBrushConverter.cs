using Avalonia;
using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Collections.Generic;
using System.Globalization;
using Prisarex.Weather.Models;

namespace Prisarex.Weather.Converters
{
    /// <summary>
    /// A <see cref="IMultiValueConverter"/> that converts an AQI (Air Quality Index) value
    /// to a <see cref="Brush"/> based on AQI standard (US or EU) and enum class.
    /// The converter takes three inputs:
    /// <list type="number">
    ///   <item><description>metric value (double)</description></item>
    ///   <item><description><see cref="AqiTypes"/> enum indicating US (0) or EU (1)</description></item>
    ///   <item><description>class name string, matching the enum name of the metric</description></item>
    /// </list>
    /// The returned brush is a theme resource selected by US EPA or EU AQI thresholds.
    /// </summary>
    public class AqiValueToBrushConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts AQI metric values into a corresponding <see cref="IBrush"/> for background color.
        /// </summary>
        /// <param name="values">Collection of [metricValue, AqiTypes enum, enum class name string]</param>
        /// <param name="targetType">The type of binding target (should be <see cref="IBrush"/>)</param>
        /// <param name="parameter">Optional converter parameter</param>
        /// <param name="culture">Culture info</param>
        /// <returns>A resource-keyed <see cref="IBrush"/> suitable for background binding.</returns>
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage(
            "Trimming", "IL2026",
            Justification = "Application.Current.Resources is preserved")]
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            // A binding with any other number of inputs gets no brush at all, unlike the gray
            // returned for a value of the wrong type.
            if (values.Count != 3)
                return null!;

            // 0: metric value (double)
            if (values[0] is not double metric)
                return Brushes.Gray;

            // 1: AqiTypes enum (US or EU)
            if (values[1] is not AqiTypes aqiType)
                return Brushes.Gray;

            // 2: enum class name string
            if (values[2] is not string enumClass)
                return Brushes.Gray;

            // Any AqiTypes value other than US, including one added later, is judged by the EU
            // table.
            if (aqiType == AqiTypes.US)
                return GetUsAqiResourceKey(enumClass, metric);
            else
                return GetEuAqiResourceKey(enumClass, metric);
        }

        /// <summary>Not supported for back conversion.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();

        /// <summary>
        /// Returns the US AQI brush resource, from thresholds and enum class.
        /// </summary>
        private static IBrush GetUsAqiResourceKey(string enumClass, double metric)
        {
            IBrush grayBrush = Brushes.Gray;

            if (!TryGetUsAqiThresholds(enumClass, out var thresholds))
                return grayBrush;

            string resourceKey;

            // Each bound is inclusive and the checks run from lowest to highest, so the first band
            // whose upper bound is not below the reading wins. A PM2.5 reading of 35 is Moderate,
            // 35.1 is UnhealthySensitive.
            if (metric <= thresholds.Good)
                resourceKey = "ThemeUsAqiGoodBrush";
            else if (metric <= thresholds.Moderate)
                resourceKey = "ThemeUsAqiModerateBrush";
            else if (metric <= thresholds.UnhealthySensitive)
                resourceKey = "ThemeUsAqiUnhealthySensitiveBrush";
            else if (metric <= thresholds.Unhealthy)
                resourceKey = "ThemeUsAqiUnhealthyBrush";
            else if (metric <= thresholds.VeryUnhealthy)
                resourceKey = "ThemeUsAqiVeryUnhealthyBrush";
            else
                resourceKey = "ThemeUsAqiHazardousBrush";

            // Application.Current is assumed to be set, since the converter only runs inside a
            // live Avalonia application.
            if (Application.Current!.Resources
                .TryGetResource(resourceKey, null, out var resource))
            {
                // A theme may define the key as a brush or as a bare colour; a colour is wrapped
                // in a fresh SolidColorBrush on each call.
                return resource switch
                {
                    IBrush brush => brush,
                    Color color => new SolidColorBrush(color),
                    _ => grayBrush
                };
            }

            return grayBrush;
        }

        /// <summary>
        /// Gets US AQI thresholds for a given enum class name.
        /// </summary>
        private static bool TryGetUsAqiThresholds(string enumClass, out UsAqiThresholds thresholds)
        {
            // The keys must match the enum class names bound as the third input exactly, with the
            // same casing. An unknown name leaves the brush gray.
            thresholds = enumClass switch
            {
                "Pm25Level" => new(9, 35, 55, 125, 225, 325),
                "Pm10Level" => new(54, 154, 254, 354, 424, 604),
                "NO2Level" => new(53, 100, 360, 649, 1249, 2049),
                "OzoneLevel" => new(108, 140, 327, 406, 805, 1204),
                "SO2Level" => new(93, 199, 494, 808, 1607, 2671),
                "COLevel" => new(5119, 10937, 14427, 17918, 35370, 58641),
                _ => null!
            };

            return thresholds != null!;
        }

        private sealed record UsAqiThresholds(
            int Good,
            int Moderate,
            int UnhealthySensitive,
            int Unhealthy,
            int VeryUnhealthy,
            int Hazardous
        );

        /// <summary>
        /// Returns the EU AQI brush resource, from thresholds and enum class.
        /// </summary>
        private static IBrush GetEuAqiResourceKey(string enumClass, double metric)
        {
            IBrush grayBrush = Brushes.Gray;

            if (!TryGetEuAqiThresholds(enumClass, out var thresholds))
                return grayBrush;

            string resourceKey;

            // The banding is the same as in the US case, with inclusive upper bounds checked in
            // ascending order. A PM10 reading of 40 is past Fair (39) but within Moderate (49).
            if (metric <= thresholds.Good)
                resourceKey = "ThemeEuAqiGoodBrush";
            else if (metric <= thresholds.Fair)
                resourceKey = "ThemeEuAqiFairBrush";
            else if (metric <= thresholds.Moderate)
                resourceKey = "ThemeEuAqiModerateBrush";
            else if (metric <= thresholds.Poor)
                resourceKey = "ThemeEuAqiPoorBrush";
            else if (metric <= thresholds.VeryPoor)
                resourceKey = "ThemeEuAqiVeryPoorBrush";
            else
                resourceKey = "ThemeEuAqiExtremelyPoorBrush";

            if (Application.Current!.Resources
                .TryGetResource(resourceKey, null, out var resource))
            {
                return resource switch
                {
                    IBrush brush => brush,
                    Color color => new SolidColorBrush(color),
                    _ => grayBrush
                };
            }

            return grayBrush;
        }

        /// <summary>
        /// Gets EU AQI thresholds for a given enum class name.
        /// </summary>
        private static bool TryGetEuAqiThresholds(string enumClass, out EuAqiThresholds thresholds)
        {
            // There is no COLevel entry, so carbon monoxide under the EU standard always gets the
            // gray brush.
            thresholds = enumClass switch
            {
                "Pm25Level"     => new(9,  19,  24,  49,  74,  800),
                "Pm10Level"     => new(19, 39,  49,  99,  149, 1200),
                "NO2Level"      => new(39, 89,  119, 229, 339, 1000),
                "OzoneLevel"    => new(49, 99,  129, 239, 379, 800),
                "SO2Level"      => new(99, 199, 349, 499, 749, 1250),
                _ => null!
            };

            return thresholds != null!;
        }

        private sealed record EuAqiThresholds(
            int Good,
            int Fair,
            int Moderate,
            int Poor,
            int VeryPoor,
            int ExtremelyPoor
        );
    }
}
