/*
 * Turns one hourly forecast point's two soil moisture readings into a localized wetness rating
 * string.
 */
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.Helpers;

public static class ForecastHelper
{
    /// <summary>
    /// Estimates a soil wetness rating from the weighted soil moisture readings
    /// at the 9-27 cm and 27-81 cm depths.
    /// </summary>
    public static string GetSMSI(HourlyForecastPoint? currentHour)
    {
        // Returns the plain, unlocalized text "Unknown" when the point or either of the two
        // readings is missing.
        if (currentHour?.SoilMoisture9to27cm is null || currentHour.SoilMoisture27to81cm is null)
        {
            return "Unknown";
        }

        double? soilWetnessIndex10cm = 0;
        double soilWetWeight = 100;
        double soilWetness = 0.3;
        double? weight9to100 = soilWetness * currentHour.SoilMoisture9to27cm;
        soilWetness = 0.7;
        double? weight27to100 = soilWetness * currentHour.SoilMoisture27to81cm;
        // Weighs the deeper layer more: 0.3 of the 9-27 cm reading plus 0.7 of the 27-81 cm
        // reading, e.g. 0.25 and 0.45 give 0.075 + 0.315 = 0.39.
        soilWetnessIndex10cm = weight9to100 + weight27to100;

        double? swi = soilWetWeight * soilWetnessIndex10cm;
        // Bands are tested in order, so 39 (from 0.39 × 100) lands in Dry; 80 and above is Very
        // Wet.
        return swi switch
        {
            < 20 => LocalizationService.Instance["SoilRatingVeryDry"],
            < 40 => LocalizationService.Instance["SoilRatingDry"],
            < 60 => LocalizationService.Instance["SoilRatingModerate"],
            < 80 => LocalizationService.Instance["SoilRatingWet"],
            _ => LocalizationService.Instance["SoilRatingVeryWet"]
        };
    }
}
