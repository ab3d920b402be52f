/*
 * Maps a weather code to localized text by building the resource key from the number, so code 61
 * reads key Wmo61. Null, or any code outside 0 to 99, gives the unknown text.
 */
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Helpers;

public static class WmoHelper
{
    private const int MinWeatherCode = 0;
    private const int MaxWeatherCode = 99;
    private const string UnknownKey = "WmoUnknown";

    public static string GetWeatherCodeDescription(this int? weatherCode)
    {
        if (weatherCode == null)
            return LocalizationService.Instance[UnknownKey];

        var code = weatherCode.Value;

        if (code is < MinWeatherCode or > MaxWeatherCode)
            return LocalizationService.Instance[UnknownKey];

        var key = $"Wmo{code}";
        return LocalizationService.Instance[key];
    }
}
