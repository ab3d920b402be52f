using System.Text.Json;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.DTO;
using Prisarex.Weather.Models.Implementation.SunMoon;

namespace Prisarex.Weather.Services.Caching;

/// <summary>
/// The day's sun and moon values for one place, kept until midnight.
/// </summary>
public sealed class SunMoonCacheService(string cacheFileName, ILogger logger)
    : CacheService<SunMoonPoint>(cacheFileName, TimeOnly.MinValue, logger)
{
    protected override string Serialize(CacheDto<SunMoonPoint> dto) =>
        JsonSerializer.Serialize(new AstronomyCacheDto
        {
            CacheDate = dto.CacheDate,
            Location = dto.Location,
            Data = SunriseSunsetCacheHelper.MapToDto(dto.Data)
        }, AstronomyJsonContext.Default.AstronomyCacheDto);

    protected override CacheDto<SunMoonPoint>? Deserialize(string json) =>
        JsonSerializer.Deserialize(json, AstronomyJsonContext.Default.AstronomyCacheDto) is { } cache
            ? new CacheDto<SunMoonPoint>
            {
                CacheDate = cache.CacheDate,
                Location = cache.Location,
                Data = cache.Data is null ? null : SunriseSunsetCacheHelper.MapToModel(cache.Data)
            }
            : null;
}
