namespace Prisarex.Weather.Models.Services.Geocodio.Response;

/// <summary>
/// The address geocoder's answer. Only its JSON context names it, and nothing reads its fields.
/// </summary>
public class GeocodioResponse
{
}
