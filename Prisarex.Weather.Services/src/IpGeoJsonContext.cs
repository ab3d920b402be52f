namespace Prisarex.Weather.Services
{
    using global::System.Text.Json.Serialization;

    [JsonSerializable(typeof(global::Prisarex.Weather.Models.Services.Astronomy.Response.SunMoonDataResponse))]
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
    internal partial class IpGeoJsonContext : JsonSerializerContext
    {
    }
}
