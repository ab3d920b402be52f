/*
 * Blends one station observation with a short-term and an hourly forecast point into a single
 * CurrentCondition snapshot. Resolve first turns the configuration and the observation's age and
 * distance into per-source weights. ResolveCondition then picks the current and developing WMO
 * codes and scores confidence, disagreement and quality. BuildCurrentCondition fills each measured
 * field by falling back from observation to short-term to hourly. A source whose weight is zero is
 * ignored by these steps, so the weights computed first gate the later ones. Every helper except
 * CalculateSourceWeights is static and works only on its arguments.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Prisarex.Weather.Configuration;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.Observations;
using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Services;

/// <summary>
/// Each Resolve call is independent; the instance only reads its configuration and clock and never
/// changes them.
/// </summary>
public sealed class CurrentConditionResolver
{
    /// <summary>
    /// Read only by CalculateSourceWeights, which clamps or zeroes its numbers instead of using
    /// them raw.
    /// </summary>
    private readonly ConditionWeightingConfig _config;
    /// <summary>
    /// Consulted only when Resolve is called without a reference time.
    /// </summary>
    private readonly TimeService _timeService;

    /// <summary>
    /// Family ids compared against the results of GetConditionFamily, where -1 means the code has
    /// no known family. Clear, partly cloudy and overcast together form the cloud group that
    /// AreMateriallyDifferent treats as agreeing.
    /// </summary>
    private const int FamilyClear = 0;
    private const int FamilyPartlyCloudy = 1;
    private const int FamilyOvercast = 2;
    private const int FamilyRain = 5;
    private const int FamilySnow = 6;

    public CurrentConditionResolver(
        ConditionWeightingConfig config = null,
        TimeService timeService = null)
    {
        // A null config falls back to the balanced preset from ConditionWeightingConfigFactory.
        _config = config ?? ConditionWeightingConfigFactory.CreateBalanced();
        _timeService = timeService ?? TimeService.Instance;
    }

    /// <summary>
    /// Any of the three inputs may be null, and a missing source gets no say. With all three
    /// missing, the current code falls back to 0 with zero confidence and quality, and the measured
    /// fields come out null.
    /// </summary>
    public CurrentCondition Resolve(
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        DateTimeOffset? referenceTime = null)
    {
        // Passing referenceTime makes results repeatable, because observation age, the output
        // Timestamp and the source-info age are all measured against this one instant.
        var now = referenceTime ?? new DateTimeOffset(_timeService.UtcNow, TimeSpan.Zero);

        // Weights come first because every later step reads them; the struct is then passed by in
        // reference to each helper.
        var weights = CalculateSourceWeights(observation, now);
        var resolution = ResolveCondition(observation, shortTermForecast, hourlyForecast, in weights);

        // Measured fields use the same weights as the condition codes, so a source switched off
        // for the code is also skipped for temperature, wind and the rest.
        return BuildCurrentCondition(
            observation,
            shortTermForecast,
            hourlyForecast,
            resolution,
            in weights,
            now);
    }

    /// <summary>
    /// Agreement is worked out before the confidence and quality scores because both of them drop
    /// by ten percent when the sources disagree.
    /// </summary>
    private static ConditionResolutionResult ResolveCondition(
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        in SourceWeights weights)
    {
        var currentCode = ResolveCurrentWeatherCode(
            observation,
            shortTermForecast,
            hourlyForecast,
            in weights);

        // The developing code ignores weights entirely and reads forecast codes even when their
        // weight is zero.
        var developingCode = ResolveDevelopingWeatherCode(
            shortTermForecast,
            hourlyForecast);

        var sourcesDisagree = SourcesDisagree(
            observation,
            shortTermForecast,
            hourlyForecast,
            in weights);

        var trend = ResolveWeatherTrend(shortTermForecast);

        var currentConfidence = CalculateCurrentConfidence(
            currentCode,
            observation,
            shortTermForecast,
            hourlyForecast,
            in weights,
            sourcesDisagree);

        var developingConfidence = CalculateDevelopingConfidence(
            shortTermForecast,
            developingCode);

        var qualityScore = CalculateQualityScore(
            observation,
            shortTermForecast,
            hourlyForecast,
            in weights,
            sourcesDisagree);

        // IsObserved means the observation produced a code and still carries weight, not that its
        // code won the severity contest; a milder observation can still be outweighed by a
        // forecast.
        var observationCode = GetObservationWeatherCode(observation);

        return new ConditionResolutionResult
        {
            CurrentWeatherCode = currentCode,
            CurrentConfidence = currentConfidence,

            DevelopingWeatherCode = developingCode,
            DevelopingConfidence = developingConfidence,

            SourcesDisagree = sourcesDisagree,
            QualityScore = qualityScore,
            Trend = trend,

            IsObserved = observationCode.HasValue &&
                         weights.ObservationWeight > 0.0
        };
    }

    /// <summary>
    /// Picks the code whose source weight times severity multiplier is largest, so a more severe
    /// forecast can override a milder observation. Example: observation weight 0.5 with code 3
    /// scores 0.5 × 1.0 = 0.5, and short-term weight 0.3 with code 63 scores 0.3 × 2.0 = 0.6, so 63
    /// wins. Each comparison is a strict greater-than, so on a tie the earlier source wins, in the
    /// order observation, short-term, hourly.
    /// </summary>
    private static int? ResolveCurrentWeatherCode(
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        in SourceWeights weights)
    {
        // A source takes part only when it yields a code and its weight is positive; forecast
        // codes are taken as given, with no check for a known family.
        var observationCode = observation != null &&
                              weights.ObservationWeight > 0.0
            ? GetObservationWeatherCode(observation)
            : null;

        var shortTermCode = shortTermForecast?.WeatherCode != null &&
                            weights.ShortTermWeight > 0.0
            ? shortTermForecast.WeatherCode.Value
            : (int?)null;

        var hourlyCode = hourlyForecast?.WeatherCode != null &&
                         weights.HourlyWeight > 0.0
            ? hourlyForecast.WeatherCode.Value
            : (int?)null;

        // Starting at zero works because any source that takes part scores at least its positive
        // weight times 1.0.
        var bestWeightedScore = 0.0;
        int? bestCode = null;

        if (observationCode.HasValue)
        {
            var severityMultiplier =
                GetWeatherSeverityMultiplier(
                    observationCode.Value);

            var weightedScore =
                weights.ObservationWeight *
                severityMultiplier;

            if (weightedScore > bestWeightedScore)
            {
                bestWeightedScore = weightedScore;
                bestCode = observationCode.Value;
            }
        }

        if (shortTermCode.HasValue)
        {
            var severityMultiplier =
                GetWeatherSeverityMultiplier(
                    shortTermCode.Value);

            var weightedScore =
                weights.ShortTermWeight *
                severityMultiplier;

            if (weightedScore > bestWeightedScore)
            {
                bestWeightedScore = weightedScore;
                bestCode = shortTermCode.Value;
            }
        }

        if (hourlyCode.HasValue)
        {
            var severityMultiplier =
                GetWeatherSeverityMultiplier(
                    hourlyCode.Value);

            var weightedScore =
                weights.HourlyWeight *
                severityMultiplier;

            if (weightedScore > bestWeightedScore)
            {
                bestWeightedScore = weightedScore;
                bestCode = hourlyCode.Value;
            }
        }

        // When no source takes part the result is 0, the clear-sky code, so callers always receive
        // a value.
        return bestCode ?? 0;
    }

    /// <summary>
    /// Approximates the severity ranking used by WMO condition codes.
    /// Higher values represent more severe or disruptive weather.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double GetWeatherSeverityMultiplier(int weatherCode)
    {
        // Arms are matched top to bottom, and anything not listed, including cloud codes 0 to 3,
        // gets the neutral 1.0. Any multiplier above 1.0 lets a source with less weight win
        // against a neutral code.
        return weatherCode switch
        {
            >= 95 and <= 99 => 3.0,   // Thunderstorm
            >= 91 and <= 94 => 3.0,
            >= 17 and <= 19 => 3.0,

            >= 87 and <= 90 => 2.5,
            >= 73 and <= 75 => 2.5,
            85 or 86 => 2.5,

            >= 63 and <= 67 => 2.0,
            >= 81 and <= 84 => 2.0,
            56 or 57 => 2.0,

            61 or 62 => 1.5,
            71 or 72 => 1.5,
            >= 51 and <= 55 => 1.5,   // Drizzle
            80 => 1.5,

            50 => 1.2,
            >= 45 and <= 49 => 1.2,   // Fog
            >= 20 and <= 29 => 1.2,
            70 => 1.2,
            _ => 1.0
        };
    }

    /// <summary>
    /// Prefers the short-term code and falls back to the hourly one when the short-term point or
    /// its code is missing. Neither weights nor code validity are checked, and the result is null
    /// only when both codes are absent.
    /// </summary>
    private static int? ResolveDevelopingWeatherCode(
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast)
    {
        var hourlyCode = hourlyForecast?.WeatherCode;

        return shortTermForecast == null
            ? hourlyCode
            : shortTermForecast.WeatherCode ?? hourlyCode;
    }

    /// <summary>
    /// Tries the strongest evidence first: a mapped thunderstorm state, then the condition text,
    /// then low visibility alone. Example: the text "Clear" with visibility 0.5 km returns 0 from
    /// the text step, so the visibility rule applies only when the text maps to nothing.
    /// </summary>
    private static int? GetObservationWeatherCode(WeatherObservation observation)
    {
        if (observation == null)
        {
            return null;
        }

        // 1. Prefer explicit thunderstorm data.
        if (observation.HasThunderstorms)
        {
            // A thunderstorm flag whose condition maps to null falls through to the text rules
            // instead of ending the search.
            var stormCode = MapThunderstormToWmoCode(observation.ThunderStormCondition);

            if (stormCode != null)
            {
                return stormCode;
            }
        }

        // 2. Derive WMO condition from human-readable observation text.
        var textCode = MapObservedConditionsToWmo(observation.Conditions);

        if (textCode != null)
        {
            return textCode;
        }

        // 3. Fog/mist using visibility only.
        if (observation.VisibilityKm.IsUsableNumber() &&
            observation.VisibilityKm!.Value < 1)
        {
            // Visibility strictly below 1 km counts, so a reading of exactly 1 km returns null.
            return 45;
        }

        return null;
    }

    /// <summary>
    /// Conservatively maps detailed human-readable observation text to a
    /// representative WMO current-weather code.
    /// Unknown text returns null.
    /// </summary>
    private static int? MapObservedConditionsToWmo(string conditions)
    {
        if (string.IsNullOrWhiteSpace(conditions))
        {
            return null;
        }

        // Matching is by substring on the trimmed, lower-cased text, so the order of the checks
        // below settles overlaps: blizzard before snow, freezing before plain drizzle and rain,
        // "mostly clear" before "clear", and "partly" before "cloud". Example: "Partly Cloudy"
        // contains both "partly" and "cloud" and maps to 2.
        var observedTokens = conditions
            .Trim()
            .ToLowerInvariant();

        // Blizzard.
        if (observedTokens.Contains("blizzard"))
        {
            return 75;
        }

        // Snow.
        if (observedTokens.Contains("snow"))
        {
            // Intensity words are searched anywhere in the text, so "rain and heavy snow" maps to
            // 75 because the snow branch is reached first.
            if (observedTokens.Contains("heavy"))
            {
                return 75;
            }

            // Snow with no intensity word is treated as light, 71.
            return observedTokens.Contains("moderate") ? 73 : 71;
        }

        // Mixed freezing/rain/snow conditions.
        if (observedTokens.Contains("freezing"))
        {
            // Freezing text that names neither rain nor drizzle leaves this block and goes on to
            // the later checks; for example "freezing fog" reaches the fog rule and returns 45.
            if (observedTokens.Contains("rain"))
            {
                // Freezing rain becomes 67 only with "heavy"; "moderate" still gives 66, unlike
                // the plain rain and drizzle branches.
                return observedTokens.Contains("heavy") ? 67 : 66;
            }

            if (observedTokens.Contains("drizzle"))
            {
                // Freezing drizzle gets one code whatever intensity word appears.
                return 57;
            }
        }

        // Drizzle.
        if (observedTokens.Contains("drizzle"))
        {
            if (observedTokens.Contains("heavy"))
            {
                return 55;
            }

            return observedTokens.Contains("moderate") ? 53 : 51;
        }

        // Rain.
        if (observedTokens.Contains("rain"))
        {
            if (observedTokens.Contains("heavy"))
            {
                return 65;
            }

            // Example: "Light Rain" has neither "heavy" nor "moderate" and maps to 61.
            return observedTokens.Contains("moderate") ? 63 : 61;
        }

        // Visibility-related conditions.
        if (observedTokens.Contains("fog") ||
            observedTokens.Contains("mist"))
        {
            return 45;
        }

        // Cloud cover terms.
        if (observedTokens.Contains("mostly clear"))
        {
            // Tested before "clear", which would otherwise send "mostly clear" to 0.
            return 1;
        }

        if (observedTokens.Contains("clear"))
        {
            return 0;
        }

        if (observedTokens.Contains("partly"))
        {
            return 2;
        }

        if (observedTokens.Contains("cloud"))
        {
            // Reached only after "partly" failed, so "Mostly Cloudy" maps to overcast code 3.
            return 3;
        }

        // Unrecognized text returns null so GetObservationWeatherCode can try the visibility rule.
        return null;
    }

    private static int? MapThunderstormToWmoCode(ThunderStormCondition condition)
    {
        // None is the only state that maps to null; any enum value not named here maps to 95.
        return condition switch
        {
            ThunderStormCondition.ThunderStormWithHail => 99,
            ThunderStormCondition.Squall => 97,

            ThunderStormCondition.Supercell => 95,
            ThunderStormCondition.LikelyThunderStorm => 95,
            ThunderStormCondition.ThunderStorm => 95,
            ThunderStormCondition.ModerateOrGreaterThunderStorm => 95,
            ThunderStormCondition.ThunderShower => 95,
            ThunderStormCondition.ThunderStormWithSleetRainSnow => 95,

            ThunderStormCondition.None => null,
            _ => 95
        };
    }

    /// <summary>
    /// Chooses by priority rather than averaging: it returns the first value, in the order
    /// observation, short-term, hourly, that passes IsUsableNumber and whose source weight is
    /// positive. Example: an observed 12.4 °C with observation weight zero is skipped, and a
    /// short-term 13.0 is returned whatever the hourly value says.
    /// </summary>
    private static double? ResolveObservedValue(
        double? observationValue,
        double? shortTermValue,
        double? hourlyValue,
        in SourceWeights weights)
    {
        if (observationValue.IsUsableNumber() &&
            weights.ObservationWeight > 0.0)
        {
            return observationValue;
        }

        if (shortTermValue.IsUsableNumber() &&
            weights.ShortTermWeight > 0.0)
        {
            return shortTermValue;
        }

        if (hourlyValue.IsUsableNumber() &&
            weights.HourlyWeight > 0.0)
        {
            return hourlyValue;
        }

        return null;
    }

    /// <summary>
    /// An observed direction is used directly when usable; otherwise the forecast directions are
    /// averaged as weighted unit vectors, which handles the wrap at north. Example: 350° and 10° at
    /// equal weight give a sine sum of 0 and a positive cosine sum, so atan2 gives 0°, where a
    /// plain average would give 180°.
    /// </summary>
    private static double? ResolveWindDirection(
        double? observationValue,
        double? shortTermValue,
        double? hourlyValue,
        in SourceWeights weights)
    {
        if (IsUsableDirection(observationValue) &&
            weights.ObservationWeight > 0.0)
        {
            // 360 passes IsUsableDirection and is normalized to 0 here.
            return NormalizeDirection(observationValue!.Value);
        }

        var sin = 0.0;
        var cos = 0.0;
        var totalWeight = 0.0;

        AddDirection(
            ref sin,
            ref cos,
            ref totalWeight,
            shortTermValue,
            weights.ShortTermWeight);

        AddDirection(
            ref sin,
            ref cos,
            ref totalWeight,
            hourlyValue,
            weights.HourlyWeight);

        // Reached when neither forecast had a usable direction with positive weight.
        if (totalWeight <= 0.0)
        {
            return null;
        }

        var magnitude = Math.Sqrt((sin * sin) + (cos * cos));

        // Directions that cancel, such as 90° and 270° at equal weight, have no meaningful mean,
        // so null is returned instead of an arbitrary angle.
        if (magnitude < 0.000000001)
        {
            return null;
        }

        // After conversion atan2 gives degrees from -180 to 180, and normalizing maps, for
        // example, -90 to 270.
        return NormalizeDirection(Math.Atan2(sin, cos) * 180.0 / Math.PI);
    }

    /// <summary>
    /// Adds one weighted unit vector to the running sums. A skipped source leaves all three sums
    /// untouched, and the caller uses totalWeight only to tell whether anything was added.
    /// </summary>
    private static void AddDirection(
        ref double sin,
        ref double cos,
        ref double totalWeight,
        double? direction,
        double weight)
    {
        if (!IsUsableDirection(direction) || weight <= 0.0)
        {
            return;
        }

        var radians = NormalizeDirection(direction!.Value) * Math.PI / 180.0;

        sin += Math.Sin(radians) * weight;
        cos += Math.Cos(radians) * weight;
        totalWeight += weight;
    }

    /// <summary>
    /// Values outside 0 to 360 inclusive are rejected rather than wrapped, so a forecast of -10 or
    /// 370 is ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsUsableDirection(double? value)
    {
        return value.IsUsableNumber() &&
               value!.Value >= 0.0 &&
               value.Value <= 360.0;
    }

    /// <summary>
    /// The C# remainder keeps the sign of the dividend, so -30 % 360 is -30, and adding 360 gives
    /// 330; 720 becomes 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double NormalizeDirection(double direction)
    {
        direction %= 360.0;

        if (direction < 0.0)
        {
            direction += 360.0;
        }

        return direction;
    }

    /// <summary>
    /// Applies the same priority rule as ResolveObservedValue. Every caller here passes null for
    /// the observation, so rain, showers and snowfall come only from forecasts.
    /// </summary>
    private static double? ResolvePrecipitation(
        double? observationValue,
        double? shortTermValue,
        double? hourlyValue,
        in SourceWeights weights)
    {
        if (observationValue.IsUsableNumber() &&
            weights.ObservationWeight > 0.0)
        {
            return observationValue;
        }

        if (shortTermValue.IsUsableNumber() &&
            weights.ShortTermWeight > 0.0)
        {
            return shortTermValue;
        }

        if (hourlyValue.IsUsableNumber() &&
            weights.HourlyWeight > 0.0)
        {
            return hourlyValue;
        }

        return null;
    }

    private static WeatherTrend ResolveWeatherTrend(
        ShortTermForecastPoint shortTermForecast)
    {
        // Gives Developing whenever a short-term point exists, whatever its contents or weight,
        // and Unknown otherwise.
        return shortTermForecast != null
            ? WeatherTrend.Developing
            : WeatherTrend.Unknown;
    }

    /// <summary>
    /// Judges disagreement only against the observation: each weighted forecast family is compared
    /// with the observed family, and the two forecasts are never compared with each other. Without
    /// a weighted observation code with a known family the answer is false.
    /// </summary>
    private static bool SourcesDisagree(
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        in SourceWeights weights)
    {
        var observationCode = GetObservationWeatherCode(observation);

        if (!observationCode.HasValue ||
            weights.ObservationWeight <= 0.0)
        {
            return false;
        }

        var observationFamily = GetConditionFamily(observationCode.Value);

        if (observationFamily < 0)
        {
            return false;
        }

        // A forecast code with no known family makes AreMateriallyDifferent return false, so
        // unknown codes never raise disagreement.
        if (shortTermForecast?.WeatherCode != null &&
            weights.ShortTermWeight > 0.0)
        {
            var forecastFamily = GetConditionFamily(
                shortTermForecast.WeatherCode.Value);

            if (AreMateriallyDifferent(
                    observationFamily,
                    forecastFamily))
            {
                return true;
            }
        }

        if (hourlyForecast?.WeatherCode != null &&
            weights.HourlyWeight > 0.0)
        {
            var forecastFamily = GetConditionFamily(
                hourlyForecast.WeatherCode.Value);

            if (AreMateriallyDifferent(
                    observationFamily,
                    forecastFamily))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only for two known, different families that are not both in the cloud group.
    /// Example: drizzle 51 (family 4) against rain 61 (family 5) counts as different, while clear 0
    /// against overcast 3 does not.
    /// </summary>
    private static bool AreMateriallyDifferent(
        int firstFamily,
        int secondFamily)
    {
        // Unknown values are not treated as disagreement.
        if (firstFamily < 0 ||
            secondFamily < 0)
        {
            return false;
        }

        // Identical condition groups agree.
        if (firstFamily == secondFamily)
        {
            return false;
        }

        // Clear, partly cloudy, and overcast are all cloud states.
        if (IsCloudFamily(firstFamily) &&
            IsCloudFamily(secondFamily))
        {
            return false;
        }

        // Light/moderate/heavy rain are the same basic condition.
        if (IsRainFamily(firstFamily) &&
            IsRainFamily(secondFamily))
        {
            return false;
        }

        // Light/moderate/heavy snow are the same basic condition.
        if (IsSnowFamily(firstFamily) &&
            IsSnowFamily(secondFamily))
        {
            return false;
        }

        // Rain vs snow, clear vs fog, thunderstorm vs showers, etc.
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsCloudFamily(int family)
    {
        return family is
            FamilyClear or
            FamilyPartlyCloudy or
            FamilyOvercast;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsRainFamily(int family)
    {
        return family == FamilyRain;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsSnowFamily(int family)
    {
        return family == FamilySnow;
    }

    private static int GetConditionFamily(int weatherCode)
    {
        // Groups codes so that intensity variants compare equal. Any code outside the listed
        // ranges, such as 17, 83 or 91, returns -1, which callers treat as unknown for
        // disagreement, confidence and IsValidWmoWeatherCode.
        return weatherCode switch
        {
            // Clear
            0 => FamilyClear,

            // Partly cloudy
            1 or
            2 => FamilyPartlyCloudy,

            // Overcast
            3 => FamilyOvercast,

            // Fog and depositing rime fog
            45 or
            48 => 3,

            // Drizzle
            >= 51 and <= 57 => 4,

            // Rain
            >= 61 and <= 67 => FamilyRain,
            >= 80 and <= 82 => FamilyRain,

            // Snow
            >= 71 and <= 77 => FamilySnow,
            85 or
            86 => FamilySnow,

            // Thunderstorm
            >= 95 and <= 99 => 7,

            _ => -1
        };
    }

    /// <summary>
    /// Takes the largest weight among sources whose code shares the chosen code's family. It adds
    /// 0.10 when two sources agree and another 0.05 when all three do, cuts the result by ten
    /// percent on disagreement, and clamps it to 0 to 1. Example: observation weight 0.8 and
    /// short-term weight 0.5 both support rain while a weighted hourly point says snow, so 0.8 +
    /// 0.10 = 0.90, and the disagreement flag brings it to 0.81.
    /// </summary>
    private static double CalculateCurrentConfidence(
        int? currentCode,
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        in SourceWeights weights,
        bool sourcesDisagree)
    {
        if (!currentCode.HasValue)
        {
            return 0.0;
        }

        var family = GetConditionFamily(currentCode.Value);

        // Covers a chosen code with no known family, including a forecast code outside the listed
        // ranges.
        if (family < 0)
        {
            return 0.0;
        }

        var observationCode = GetObservationWeatherCode(observation);
        var shortTermCode = shortTermForecast?.WeatherCode;

        // The hourly code counts only when it has a known family; the observation and short-term
        // codes are used as they are.
        var hourlyCode =
            IsValidHourlyWeatherCode(hourlyForecast)
                ? hourlyForecast!.WeatherCode
                : null;

        // Weights are not summed; agreement among sources only adds the fixed bonuses below.
        var bestWeight = 0.0;
        var supportingSourceCount = 0;

        if (SupportsFamily(observationCode, family) &&
            weights.ObservationWeight > 0.0)
        {
            bestWeight = Math.Max(
                bestWeight,
                NormalizeWeight(weights.ObservationWeight));
        }

        if (SupportsFamily(shortTermCode, family) &&
            weights.ShortTermWeight > 0.0)
        {
            bestWeight = Math.Max(
                bestWeight,
                NormalizeWeight(weights.ShortTermWeight));
        }

        if (SupportsFamily(hourlyCode, family) &&
            weights.HourlyWeight > 0.0)
        {
            bestWeight = Math.Max(
                bestWeight,
                NormalizeWeight(weights.HourlyWeight));
        }

        if (SupportsFamily(observationCode, family) &&
            weights.ObservationWeight > 0.0)
        {
            supportingSourceCount++;
        }

        if (SupportsFamily(shortTermCode, family) &&
            weights.ShortTermWeight > 0.0)
        {
            supportingSourceCount++;
        }

        if (SupportsFamily(hourlyCode, family) &&
            weights.HourlyWeight > 0.0)
        {
            supportingSourceCount++;
        }

        if (supportingSourceCount >= 2)
        {
            bestWeight += 0.10;
        }

        if (supportingSourceCount >= 3)
        {
            bestWeight += 0.05;
        }

        if (sourcesDisagree)
        {
            bestWeight *= 0.90;
        }

        return Math.Clamp(bestWeight, 0.0, 1.0);
    }

    private static bool SupportsFamily(
        int? weatherCode,
        int family)
    {
        return weatherCode.HasValue &&
               GetConditionFamily(weatherCode.Value) == family;
    }

    /// <summary>
    /// Scores the short-term outlook by how definite it is. Forecast precipitation of at least 2.0
    /// mm gives 0.9, at least 1.0 mm gives 0.8, and any positive amount gives 0.65. Without
    /// positive precipitation, a short-term code with a known family gives 0.7, usable cloud cover
    /// alone gives 0.5, and otherwise the score is 0.
    /// </summary>
    private static double CalculateDevelopingConfidence(
        ShortTermForecastPoint shortTermForecast,
        int? developingCode)
    {
        // A missing short-term point gives zero even when the developing code came from the hourly
        // forecast.
        if (shortTermForecast == null ||
            !developingCode.HasValue)
        {
            return 0.0;
        }

        if (shortTermForecast.PrecipitationMm.IsUsableNumber())
        {
            // A negative amount is raised to 0 and then falls through to the code and cloud-cover
            // checks, as zero precipitation does.
            var precipitation =
                Math.Max(
                    0.0,
                    shortTermForecast.PrecipitationMm!.Value);

            if (precipitation >= 2.0)
            {
                return 0.9;
            }

            if (precipitation >= 1.0)
            {
                return 0.8;
            }

            if (precipitation > 0.0)
            {
                return 0.65;
            }
        }

        if (shortTermForecast.WeatherCode.HasValue &&
            IsValidWmoWeatherCode(
                shortTermForecast.WeatherCode.Value))
        {
            return 0.7;
        }

        if (shortTermForecast.CloudCoverPercent.IsUsableNumber())
        {
            return 0.5;
        }

        return 0.0;
    }

    /// <summary>
    /// NaN or infinite weights become 0, which switches the source off; other values are clamped,
    /// so 1.4 becomes 1.0 and -0.2 becomes 0.
    /// </summary>
    private static double NormalizeWeight(double weight)
    {
        if (double.IsNaN(weight) || double.IsInfinity(weight))
        {
            return 0.0;
        }

        return Math.Clamp(weight, 0.0, 1.0);
    }

    /// <summary>
    /// Builds a 0 to 100 score from fixed shares of 60 for the observation, 25 for the short-term
    /// and 15 for the hourly forecast, each scaled by its weight. Example: observation weight 0.5
    /// and both forecasts at 1.0 give 30 + 25 + 15 = 70, or 63 after the disagreement penalty.
    /// </summary>
    private static double CalculateQualityScore(
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        in SourceWeights weights,
        bool sourcesDisagree)
    {
        var quality = 0.0;

        var observationCode = GetObservationWeatherCode(observation);

        if (observationCode.HasValue &&
            weights.ObservationWeight > 0.0)
        {
            quality +=
                60.0 * NormalizeWeight(weights.ObservationWeight);
        }

        // The short-term share needs only some code, while the hourly share below needs a code
        // with a known family.
        if (shortTermForecast?.WeatherCode.HasValue == true &&
            weights.ShortTermWeight > 0.0)
        {
            quality +=
                25.0 * NormalizeWeight(weights.ShortTermWeight);
        }

        if (IsValidHourlyWeatherCode(hourlyForecast) &&
            weights.HourlyWeight > 0.0)
        {
            quality +=
                15.0 * NormalizeWeight(weights.HourlyWeight);
        }

        if (sourcesDisagree)
        {
            quality *= 0.90;
        }

        return Math.Clamp(quality, 0.0, 100.0);
    }

    /// <summary>
    /// Forecast weights come straight from configuration; only the observation weight is reduced
    /// for age and distance. Each check either zeroes the weight, when its limit is non-positive or
    /// exceeded, or multiplies it by exp(-value × decay). Example: base 0.8 at age 30 min with
    /// decay 0.01 per minute gives 0.8 × e^-0.3 ≈ 0.59, and 10 km at 0.02 per km multiplies that by
    /// e^-0.2 ≈ 0.82, for about 0.49.
    /// </summary>
    private SourceWeights CalculateSourceWeights(
        WeatherObservation observation,
        DateTimeOffset now)
    {
        var observationWeight = 0.0;

        if (observation == null)
        {
            // Remove observation influence only.
            // Forecast weights remain unchanged.
            return new SourceWeights
            {
                ObservationWeight = 0.0,
                ShortTermWeight =
                    NormalizeWeight(
                        _config.ShortTermForecastWeight),
                HourlyWeight =
                    NormalizeWeight(
                        _config.HourlyForecastWeight)
            };
        }

        observationWeight =
            NormalizeWeight(
                _config.ObservationWeight);

        // A missing timestamp means no age penalty, and a missing distance below likewise means no
        // distance penalty.
        if (observation.Timestamp.HasValue)
        {
            var ageMinutes =
                (now - observation.Timestamp.Value)
                    .TotalMinutes;

            // Timestamps later than now count as age 0, so they cannot raise the weight.
            ageMinutes = Math.Max(0.0, ageMinutes);

            // NormalizeNonNegative turns a negative, infinite or NaN limit into 0, which then
            // zeroes the observation weight.
            var maximumAgeMinutes =
                NormalizeNonNegative(
                    _config.MaxObservationAgeMinutes);

            var decayPerMinute =
                NormalizeNonNegative(
                    _config.ObservationAgeDecayPerMinute);

            if (maximumAgeMinutes <= 0.0 ||
                ageMinutes > maximumAgeMinutes)
            {
                // An age exactly at the limit is still allowed; only a strictly greater age drops
                // the observation.
                observationWeight = 0.0;
            }
            else if (decayPerMinute > 0.0)
            {
                // With a decay of 0 the full weight is kept right up to the limit.
                observationWeight *=
                    Math.Exp(-ageMinutes * decayPerMinute);
            }
        }

        // The distance penalty applies on top of any age decay, so the two factors multiply.
        if (observation.DistanceKm.HasValue)
        {
            var distanceKm =
                Math.Max(
                    0.0,
                    observation.DistanceKm.Value);

            var maximumDistanceKm =
                NormalizeNonNegative(
                    _config.MaxObservationDistanceKm);

            var decayPerKm =
                NormalizeNonNegative(
                    _config.ObservationDistanceDecayPerKm);

            if (maximumDistanceKm <= 0.0 ||
                distanceKm > maximumDistanceKm)
            {
                observationWeight = 0.0;
            }
            else if (decayPerKm > 0.0)
            {
                observationWeight *=
                    Math.Exp(-distanceKm * decayPerKm);
            }
        }

        return new SourceWeights
        {
            ObservationWeight = observationWeight,
            ShortTermWeight =
                NormalizeWeight(
                    _config.ShortTermForecastWeight),
            HourlyWeight =
                NormalizeWeight(
                    _config.HourlyForecastWeight)
        };
    }

    /// <summary>
    /// Unlike NormalizeWeight this has no upper bound, so limits and decay rates above 1 pass
    /// through unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double NormalizeNonNegative(double value)
    {
        return value >= 0.0 && !double.IsInfinity(value)
            ? value
            : 0.0;
    }

    /// <summary>
    /// Each measured field follows the priority rule of ResolveObservedValue, with null passed
    /// where a source has no such field. Apparent temperature, cloud cover, rain, showers and
    /// snowfall never come from the observation, pressure never comes from the short-term point,
    /// and snow depth comes only from the hourly point, which still needs a positive hourly weight.
    /// </summary>
    private static CurrentCondition BuildCurrentCondition(
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        ConditionResolutionResult resolution,
        in SourceWeights weights,
        DateTimeOffset now)
    {
        // Short-term visibility is converted from metres to kilometres to match the other sources.
        // UV index and precipitation probability are copied from the hourly point regardless of
        // its weight, while last-hour precipitation needs a positive observation weight.
        // DateObject prefers the short-term point's time, whereas Timestamp is the resolution
        // instant, and IsDayTime is true when there is no short-term point.
        var condition = new CurrentCondition
        {
            Timestamp = now,

            DateObject =
                shortTermForecast?.DateObject ??
                hourlyForecast?.DateObject,

            Temperature =
                ResolveObservedValue(
                    observation?.TemperatureCelsius,
                    shortTermForecast?.TemperatureCelsius,
                    hourlyForecast?.Temperature,
                    in weights),

            ApparentTemperature =
                ResolveObservedValue(
                    null,
                    shortTermForecast?.ApparentTemperatureCelsius,
                    hourlyForecast?.ApparentTemperature,
                    in weights),

            DewPoint =
                ResolveObservedValue(
                    observation?.DewPointCelsius,
                    shortTermForecast?.DewPointCelsius,
                    hourlyForecast?.DewPoint,
                    in weights),

            RelativeHumidity =
                ResolveObservedValue(
                    observation?.RelativeHumidity,
                    shortTermForecast?.RelativeHumidity,
                    hourlyForecast?.RelativeHumidity,
                    in weights),

            PressureMsl =
                ResolveObservedValue(
                    observation?.PressureHpa,
                    null,
                    hourlyForecast?.PressureMsl,
                    in weights),

            WindSpeed =
                ResolveObservedValue(
                    observation?.WindSpeedKmh,
                    shortTermForecast?.WindSpeedKmh,
                    hourlyForecast?.WindSpeed,
                    in weights),

            WindDirection =
                ResolveWindDirection(
                    observation?.WindDirectionDegrees,
                    shortTermForecast?.WindDirectionDegrees,
                    hourlyForecast?.WindDirection,
                    in weights),

            WindGust =
                ResolveObservedValue(
                    observation?.WindGustKmh,
                    shortTermForecast?.WindGustsKmh,
                    hourlyForecast?.WindGust,
                    in weights),

            Visibility =
                ResolveObservedValue(
                    observation?.VisibilityKm,
                    shortTermForecast?.VisibilityMeters / 1000.0,
                    hourlyForecast?.Visibility,
                    in weights),

            CloudCover =
                ResolveObservedValue(
                    null,
                    shortTermForecast?.CloudCoverPercent,
                    hourlyForecast?.CloudCover,
                    in weights),

            CloudCoverDescription = observation?.CloudCover,
            Conditions = observation?.Conditions,

            PrecipitationLastHour =
                observation?.PrecipitationLastHourMm.IsUsableNumber() == true &&
                weights.ObservationWeight > 0.0
                    ? observation.PrecipitationLastHourMm
                    : null,

            PrecipitationProbability =
                hourlyForecast?.PrecipitationProbability,

            Rain =
                ResolvePrecipitation(
                    null,
                    shortTermForecast?.RainMm,
                    hourlyForecast?.Rain,
                    in weights),

            Showers =
                ResolvePrecipitation(
                    null,
                    shortTermForecast?.ShowersMm,
                    hourlyForecast?.Showers,
                    in weights),

            Snowfall =
                ResolvePrecipitation(
                    null,
                    shortTermForecast?.SnowfallCm,
                    hourlyForecast?.Snowfall,
                    in weights),

            SnowDepth =
                ResolveObservedValue(
                    null,
                    null,
                    hourlyForecast?.SnowDepth,
                    in weights),

            UVIndex = hourlyForecast?.UVIndex,

            HasThunderstorms =
                observation?.HasThunderstorms ?? false,

            ThunderStormCondition =
                observation?.ThunderStormCondition ??
                ThunderStormCondition.None,

            // Observed/current WMO condition.
            WeatherCode = resolution.CurrentWeatherCode,

            // Forecast trend/developing WMO condition.
            DevelopingWeatherCode = resolution.DevelopingWeatherCode,

            CurrentConfidence = resolution.CurrentConfidence,
            DevelopingConfidence = resolution.DevelopingConfidence,

            WeatherTrend = resolution.Trend,

            SourcesDisagree = resolution.SourcesDisagree,
            QualityScore = resolution.QualityScore,

            SourceInfo = BuildSourceInfo(
                observation,
                shortTermForecast,
                hourlyForecast,
                now),

            IsDayTime =
                shortTermForecast?.IsDayTime ?? true
        };

        return condition;
    }

    /// <summary>
    /// Records which sources were supplied, not which carried weight, so HasObservation stays true
    /// for an observation too old or too far away to count. Age is worked out as in
    /// CalculateSourceWeights, with future timestamps reported as 0 minutes.
    /// </summary>
    private static ConditionSourceInfo BuildSourceInfo(
        WeatherObservation observation,
        ShortTermForecastPoint shortTermForecast,
        HourlyForecastPoint hourlyForecast,
        DateTimeOffset now)
    {
        var sourceInfo = new ConditionSourceInfo
        {
            HasObservation = observation != null,
            HasShortTermForecast = shortTermForecast != null,
            HasHourlyForecast = hourlyForecast != null
        };

        if (observation != null)
        {
            sourceInfo.ObservationTimestamp = observation.Timestamp;
            sourceInfo.ObservationDistanceKm = observation.DistanceKm;
            sourceInfo.StationId = observation.StationId;
            sourceInfo.StationName = observation.StationName;

            if (observation.Timestamp.HasValue)
            {
                sourceInfo.ObservationAgeMinutes =
                    Math.Max(
                        0.0,
                        (now - observation.Timestamp.Value).TotalMinutes);
            }
        }

        if (shortTermForecast != null)
        {
            sourceInfo.ShortTermForecastTimestamp =
                shortTermForecast.DateObject;
        }

        if (hourlyForecast != null)
        {
            sourceInfo.HourlyForecastTimestamp =
                hourlyForecast.DateObject;
        }

        return sourceInfo;
    }

    /// <summary>
    /// Valid here means the code has a family in GetConditionFamily, so 80 passes while 17 or 83 do
    /// not.
    /// </summary>
    private static bool IsValidWmoWeatherCode(int code)
    {
        return GetConditionFamily(code) >= 0;
    }

    private static bool IsValidHourlyWeatherCode(
         HourlyForecastPoint forecast)
    {
        // False for a null point, a missing code, or a code with no known family.
        return forecast?.WeatherCode != null &&
               IsValidWmoWeatherCode(forecast.WeatherCode.Value);
    }

    /// <summary>
    /// A weight of zero switches its source off for the current code, disagreement, confidence,
    /// quality and measured values.
    /// </summary>
    private readonly record struct SourceWeights(
        double ObservationWeight,
        double ShortTermWeight,
        double HourlyWeight);
}
