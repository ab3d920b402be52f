using System.Text.Json.Serialization;

using Prisarex.Weather.Models.WeatherProvider.SunriseSunset;

namespace Prisarex.Weather.Services.WeatherProvider.SunriseSunset;

[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(SunriseSunsetResponse))]
internal partial class SunriseSunsetJsonContext : JsonSerializerContext;
