/*
 * Rebuilds the application's merged resource dictionaries. It clears them, loads one global style
 * sheet for the chosen quality, then loads the menu item styles, and finally invokes an optional
 * redraw callback so open windows can reflect the change.
 */
using System;
using System.Windows;
using Prisarex.AstronomyV2.UI.Enums;

namespace Prisarex.AstronomyV2.UI.Helpers
{
    public static class ApplicationHelper
    {
        public static void UpdateStyles(GraphicsQuality quality = GraphicsQuality.High, Action onRedraw = null)
        { 
            // Remove currently loaded styles
            Application.Current.Resources.MergedDictionaries.Clear();

            // A quality outside High, Medium and Low loads no global sheet, which leaves only the
            // menu item styles.
            switch (quality)
            {
                case GraphicsQuality.High:
                    LoadStyle("/Prisarex.AstronomyV2.UI;component/Assets/Styles/GlobalStylesHigh.xaml");
                    break;
                case GraphicsQuality.Medium:
                    LoadStyle("/Prisarex.AstronomyV2.UI;component/Assets/Styles/GlobalStylesMed.xaml");
                    break;
                case GraphicsQuality.Low:
                    LoadStyle("/Prisarex.AstronomyV2.UI;component/Assets/Styles/GlobalStylesLow.xaml");
                    break;
            }

            // This sheet is added after the quality sheet, so its resources win on a key clash,
            // because later merged dictionaries take precedence.
            LoadStyle("/Prisarex.AstronomyV2.UI;component/Assets/Styles/MenuItem.xaml");

            // Provide an opportunity to redraw windows to reflect the new set of themes
            if (onRedraw != null)
                onRedraw();
        }

        private static void LoadStyle(string stylePath)
        {

            var dictionary = new ResourceDictionary();
            dictionary.Source = new Uri(stylePath, UriKind.Relative);

            Application.Current.Resources.MergedDictionaries.Add(dictionary);

        }

    }
}
