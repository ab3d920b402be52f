using System.Text.Json.Serialization;
using Prisarex.Weather.Models.Services.Astronomy.Response;

namespace Prisarex.Weather.Services;

/// <summary>
/// Source-generated JSON serialization context for sunrise/sunset response types.
/// </summary>
[JsonSerializable(typeof(SunriseSunsetResponse))]
[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
internal partial class SunriseSunsetJsonContext : JsonSerializerContext;
