/*
 * Adds XAML resource dictionaries to the running application, and recovers an image's URI from an
 * Image style by reading each setter's Value through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Prisarex.UI.Helpers.V2;

public static class StyleHelper
{
    #region Methods

    /// <summary>
    /// The path is parsed as a relative URI. Each call appends a dictionary, so later dictionaries
    /// take precedence on key lookup.
    /// </summary>
    public static void LoadDictionary(string path) =>
        Application.Current.Resources.MergedDictionaries.Add(
            new ResourceDictionary { Source = new Uri(path, UriKind.Relative) });

    public static Uri? GetUriFromImageStyle(Style? iconStyle)
    {
        Uri? result = null;

        if (iconStyle == null || iconStyle.TargetType != typeof(Image)
                              || !iconStyle.Setters.Any())
            return null;

        foreach (var setter in iconStyle.Setters)
        {
            // Setters holds SetterBase items, so Value is found by reflection.
            var property = setter.GetType().GetProperty("Value");
            if (property == null) continue;

            var value = property.GetValue(setter, null);
            // Only values whose direct base type is BitmapFrame count. A later match overwrites an
            // earlier one.
            if (value == null
                || value.GetType().BaseType != typeof(BitmapFrame)) continue;

            // The frame's string form must be an absolute URI, or the constructor throws.
            result = new Uri($"{value}");
        }

        return result;
    }

    #endregion
}
