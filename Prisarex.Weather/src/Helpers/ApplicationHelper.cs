using System;
using System.IO;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;
using Microsoft.Extensions.DependencyInjection;

using Prisarex.Weather.Services.Localization;

namespace  Prisarex.Weather.Helpers;
/// <summary>
/// Resolves per-user folder paths and applies culture-dependent fonts; all paths hang off
/// AppDataRoot, which is computed once per process.
/// </summary>
public static class ApplicationHelper
{
    private const string AppFolderName = "astronomy-weather";
    private const string SettingsFolderName = "settings";
    private const string LogFolderName = "logs";
    private const string CacheFolderName = "cache";

    /// <summary>
    /// Gets the path of the saved user preferences file.
    /// </summary>
    public static string PreferencesFile
    {
        get
        {
            // Recomputed on every read, but AppDataRoot is fixed at type initialisation, so the
            // result never changes while the app runs.
            return System.IO.Path.Combine(AppDataRoot, SettingsFolderName, "preferences.json");
        }
    }

    /// <summary>
    /// Gets the directory where application log files are stored.
    /// </summary>
    public static string LogDirectory
    {
        get
        {
            return System.IO.Path.Combine(AppDataRoot, LogFolderName);
        }
    }

    /// <summary>
    /// Gets the directory where downloaded and cached data files are stored.
    /// </summary>
    public static string CacheDirectory
    {
        get
        {
            return System.IO.Path.Combine(AppDataRoot, CacheFolderName);
        }
    }
    /// <summary>
    /// Gets a service of the specified type from the application's dependency injection container.
    /// </summary>
    /// <typeparam name="T">The type of service to retrieve.</typeparam>
    /// <returns>The requested service instance.</returns>
    public static T GetService<T>() => App.Host.Services.GetRequiredService<T>();

    /// <summary>Applies all culture-dependent visual changes.</summary>
    public static void ApplyCultureVisuals()
    {
        ApplyFontForCurrentCulture();
    }

    /// <summary>
    /// Updates the global AppFont resource to use the font family that matches
    /// the current culture's language. Called on startup and whenever the
    /// culture changes.
    /// </summary>
    public static void ApplyFontForCurrentCulture()
    {
        var app = global::Avalonia.Application.Current;
        // Returns silently when no Avalonia application exists yet, so calling this before startup
        // leaves AppFont untouched.
        if (app is null)
        {
            return;
        }

        var lang = LocalizationService.Instance.CurrentCulture.TwoLetterISOLanguageName;
        // Languages in this list get the "OpenSans" font key and every other language gets
        // "Inria"; the list includes Arabic, Persian and Hindi as well as the CJK languages.
        var isCjk = FallbackLanguages.Contains(lang);

        var resourceKey = isCjk ? "OpenSans" : "Inria";
        var fontFamily = FindFontResource(app, resourceKey);
        // If the chosen font resource is missing, the existing AppFont is kept rather than
        // cleared.
        if (fontFamily is null)
        {
            return;
        }

        // Remove then re-add so Avalonia fires a resource-changed event
        // even if the previous value is the same type of FontFamily.
        if (app.Resources.TryGetResource("AppFont", null, out _))
        {
            app.Resources.Remove("AppFont");
        }

        app.Resources["AppFont"] = fontFamily;
    }



    /// <summary>
    /// This field is declared after the properties, but static initialisation still runs before any
    /// static member is first read, so the properties never see null.
    /// </summary>
    private static readonly string AppDataRoot = GetAppDataRoot();
    /// <summary>
    /// Determines the application data root folder based on the operating system.
    /// </summary>
    /// <returns>The full path to the application data root folder.</returns>
    private static string GetAppDataRoot()
    {
        // On Windows, data sits beside the executable, so the install folder must be writable for
        // settings, logs and cache to be saved.
        if (OperatingSystem.IsWindows())
        {
            // Windows: use the directory the executable is installed in
            return AppContext.BaseDirectory;
        }
        else
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
                                        Environment.SpecialFolderOption.Create);
            // Fallback for platforms where ApplicationData resolves to empty, giving for example
            // "~/.config/astronomy-weather".
            if (string.IsNullOrWhiteSpace(appData))
            {
                appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
            }

            return Path.Combine(appData, AppFolderName);
        }
    }

    /// <summary>
    /// Locates a FontFamily resource by key, checking the app resource tree first
    /// and then falling back to any merged resource dictionaries, which ensures
    /// each font file is only registered once regardless of how many culture
    /// variants exist.
    /// </summary>
    private static FontFamily? FindFontResource(Avalonia.Application app, string resourceKey)
    {
        // Primary: look up through the whole resource tree.
        if (app.Resources.TryGetResource(resourceKey, null, out var resource))
        {
            // A resource found under the key that is not a FontFamily is ignored and the
            // merged-dictionary scan runs instead.
            if (resource is FontFamily primary)
            {
                return primary;
            }
        }

        // Fallback: scan merged dictionaries directly.
        if (app.Resources is not ResourceDictionary rootDict)
        {
            return null;
        }

        // The first merged dictionary that holds a FontFamily under the key wins.
        foreach (var merged in rootDict.MergedDictionaries)
        {
            if (merged.TryGetResource(resourceKey, null, out var r))
            {
                if (r is FontFamily ff)
                {
                    return ff;
                }
            }
        }

        return null;
    }

    private static readonly string[] FallbackLanguages = ["zh", "ja", "ko", "ar", "fa", "hi"];
}
