/*
 * Formats a geocoded address, or bare coordinates, as one display string ending in bracketed
 * latitude and longitude.
 */
using Prisarex.Weather.Models.Implementation.Geocoding;

namespace Prisarex.Weather.Helpers;
public static class LocationHelper
{
    public static string ToAddressString(this AddressLocationModel? model)
    {
        if (model == null)
        {
            // A null model gives a fixed English placeholder instead of coordinates.
            return "Unknown Location";
        }

        // Empty parts are skipped and County is never shown, e.g. City "Oslo" and Country "Norway"
        // give "Oslo, Norway [59.9, 10.7]".
        var location = "";
        if (!string.IsNullOrEmpty(model.City))
        {
            location = model.City + ", ";
        }

        if (!string.IsNullOrEmpty(model.State))
        {
            location += model.State + ", ";
        }

        if (!string.IsNullOrEmpty(model.Zip))
        {
            location += model.Zip + ", ";
        }

        if (!string.IsNullOrEmpty(model.Country))
        {
            location += model.Country + " ";
        }

        // Interpolation formats the coordinates with the current culture's number format.
        location += $"[{model.Latitude}, {model.Longitude}]";
        return location;
    }
    public static string ToLatLong(double latitude, double longitude)
    {
        return $"[{latitude}, {longitude}]";
    }
}
