namespace Prisarex.Weather.Models.DTO;

/// <summary>
/// The cached sunrise, sunset and moon values of one day and place.
/// </summary>
public class AstronomyCacheDto : CacheDto<SunMoonPointDto>
{
}
