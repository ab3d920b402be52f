using System.Text.Json;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Models.DTO;
using Prisarex.Weather.Models.Implementation.Pollen;

namespace Prisarex.Weather.Services.Caching;

/// <summary>
/// The day's pollen forecast for one place, kept until midnight.
/// </summary>
public sealed class PollenCacheService(string cacheFileName, ILogger logger)
    : CacheService<PollenInformation>(cacheFileName, TimeOnly.MinValue, logger)
{
    protected override string Serialize(CacheDto<PollenInformation> dto) => JsonSerializer.Serialize(dto);

    protected override CacheDto<PollenInformation>? Deserialize(string json) =>
        JsonSerializer.Deserialize<CacheDto<PollenInformation>>(json);
}
