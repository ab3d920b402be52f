using System.Text.Json;
using System.Text.Json.Serialization;
using Prisarex.Weather.Models.DTO;

namespace Prisarex.Weather.Helpers;

[JsonSourceGenerationOptions(
    PropertyNameCaseInsensitive = true,
    WriteIndented = true,
    IndentSize = 4)]
[JsonSerializable(typeof(AstronomyCacheDto))]
[JsonSerializable(typeof(SunMoonPointDto))]
internal partial class AstronomyJsonContext : JsonSerializerContext
{
}
