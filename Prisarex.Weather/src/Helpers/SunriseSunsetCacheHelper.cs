/*
 * Keeps one day's sun and moon data in a single JSON file, keyed by local date and a location
 * string. SaveCache maps the model to the DTO and writes it. TryLoadTodayCache reads it back and
 * maps it to a model only when both date and location match. A save for a new location replaces
 * the earlier one.
 */
using System;
using System.IO;
using System.Text.Json;
using Prisarex.Weather.Models.Implementation.SunMoon;
using Prisarex.Weather.Models.DTO;

namespace Prisarex.Weather.Helpers;

/// <summary>
/// Persists the daily sunrise/sunset astronomy payload to disk so it can be
/// restored immediately on next launch, skipping the network call while the
/// cached date still matches today.
/// </summary>
public static class SunriseSunsetCacheHelper
{
    private const string AppFolderName = "Settings";
    private const string CacheFileName = "sunrisesunset_cache.json";

    /// <summary>
    /// Returns null on any miss: no file, unreadable or malformed JSON, missing data, another day
    /// or another location. Location is compared ignoring case, so data saved for "Oslo" is
    /// returned for "oslo".
    /// </summary>
    public static SunMoonPoint TryLoadTodayCache(string location)
    {
        try
        {
            var path = GetCacheFilePath();
            if (!File.Exists(path))
                return null;

            var json = File.ReadAllText(path);
            var cache = JsonSerializer.Deserialize(json, AstronomyJsonContext.Default.AstronomyCacheDto);
            if (cache?.Data == null)
                return null;

            // DateTime.Today is the local date, so data written at 23:50 stops matching after
            // local midnight.
            var today = DateOnly.FromDateTime(DateTime.Today);
            return cache.CacheDate == today &&
                   string.Equals(cache.Location, location, System.StringComparison.OrdinalIgnoreCase)
                ? MapToModel(cache.Data)
                : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Any exception is swallowed, so callers get no sign that the write did not happen.
    /// </summary>
    public static void SaveCache(SunMoonPoint data, string location)
    {
        try
        {
            var cache = new AstronomyCacheDto
            {
                CacheDate = DateOnly.FromDateTime(DateTime.Today),
                Location = location,
                Data = MapToDto(data)
            };

            var json = JsonSerializer.Serialize(cache, AstronomyJsonContext.Default.AstronomyCacheDto);
            var path = GetCacheFilePath();
            // The Settings folder may not exist on first run.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, json);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Copies the eight string fields one to one, and MapToDto mirrors it. A field added to one
    /// must be added to both to survive a save and reload.
    /// </summary>
    internal static SunMoonPoint MapToModel(SunMoonPointDto dto) => new(null)
    {
        Sunrise = dto.Sunrise,
        Sunset = dto.Sunset,
        DayLength = dto.DayLength,
        Moonrise = dto.Moonrise,
        Moonset = dto.Moonset,
        MoonPhase = dto.MoonPhase,
        MoonIlluminationPercentage = dto.MoonIlluminationPercentage,
        GoldenHour = dto.GoldenHour,
    };

    internal static SunMoonPointDto MapToDto(SunMoonPoint model) => new()
    {
        Sunrise = model.Sunrise,
        Sunset = model.Sunset,
        DayLength = model.DayLength,
        Moonrise = model.Moonrise,
        Moonset = model.Moonset,
        MoonPhase = model.MoonPhase,
        MoonIlluminationPercentage = model.MoonIlluminationPercentage,
        GoldenHour = model.GoldenHour,
    };

    private static string GetCacheFilePath()
    {
        string basePath;
        // On Windows the file sits beside the executable. Elsewhere it goes under the per-user
        // application data folder, falling back to UserProfile/.config when that folder is empty.
        // For example, /home/u/.config gives /home/u/.config/Settings/sunrisesunset_cache.json.
        if (OperatingSystem.IsWindows())
        {
            basePath = AppContext.BaseDirectory;
        }
        else
        {
            var appData = Environment.GetFolderPath(
                Environment.SpecialFolder.ApplicationData,
                Environment.SpecialFolderOption.Create);

            basePath = string.IsNullOrEmpty(appData)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config")
                : appData;
        }

        return Path.Combine(basePath, AppFolderName, CacheFileName);
    }
}
