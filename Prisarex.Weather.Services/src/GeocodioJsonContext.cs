using System.Text.Json.Serialization;
using Prisarex.Weather.Models.Services.Geocodio.Response;

namespace Prisarex.Weather.Services
{
    [JsonSerializable(typeof(GeocodioResponse))]
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
    internal partial class GeocodioJsonContext : JsonSerializerContext
    {
    }
}
