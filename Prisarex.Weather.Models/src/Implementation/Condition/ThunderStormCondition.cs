namespace Prisarex.Weather.Models.Implementation.Condition;

/// <summary>
/// The thunderstorm a station reports in its present weather.
/// </summary>
public enum ThunderStormCondition
{
    None,
    LikelyThunderStorm,
    ThunderStorm,
    ThunderShower,
    ModerateOrGreaterThunderStorm,
    ThunderStormWithSleetRainSnow,
    ThunderStormWithHail,
    Squall,
    Supercell
}
