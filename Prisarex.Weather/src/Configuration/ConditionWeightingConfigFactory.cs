using Microsoft.Extensions.Logging;
using Prisarex.Weather.Logging;
using Prisarex.Weather.Models.Implementation.Condition;

namespace Prisarex.Weather.Configuration;

/// <summary>
/// Factory for creating different weighting configurations based on user preferences and data quality.
/// </summary>
public static class ConditionWeightingConfigFactory
{
    /// <summary>
    /// Creates a strict configuration that heavily prioritizes real-time conditions.
    /// Suitable for users who trust current conditions and are in areas with good weather station coverage.
    /// </summary>
    /// <returns>Weighting configuration emphasizing current observations</returns>
    public static ConditionWeightingConfig CreateStrict(
        ILogger? logger = null
    )
    {
        // Strict drops observations after 20 minutes or 25 km; at 0.06 per minute a 10-minute-old
        // reading loses 0.6 of its age weight, if the decay is applied linearly.
        logger?.WeightingConfigurationLoaded(4901, "Strict Configuration");
        return new ConditionWeightingConfig
        {
            ObservationWeight = 1.0,
            ShortTermForecastWeight = 0.7,
            HourlyForecastWeight = 0.4,
            ObservationAgeDecayPerMinute = 0.06,
            MaxObservationAgeMinutes = 20,
            ObservationDistanceDecayPerKm = 0.08,
            MaxObservationDistanceKm = 25,
        };
    }

    /// <summary>
    /// Creates a balanced configuration that moderately weights observations vs forecasts.
    /// Suitable for users who want a blend of current conditions and short-term predictions.
    /// </summary>
    /// <returns>Weighting configuration with balanced observation/forecast priorities</returns>
    public static ConditionWeightingConfig CreateBalanced(
        ILogger? logger = null
    )
    {
        // Balanced allows 60 minutes and 50 km with slower decay; a 25 km station loses 0.04 × 25
        // = 1.0 at the cutoff's midpoint, if the decay is linear.
        logger?.WeightingConfigurationLoaded(4902, "Balanced Configuration");
        return new ConditionWeightingConfig
        {
            ObservationWeight = 1.0,
            ShortTermForecastWeight = 0.6,
            HourlyForecastWeight = 0.3,
            ObservationAgeDecayPerMinute = 0.02,
            MaxObservationAgeMinutes = 60,
            ObservationDistanceDecayPerKm = 0.04,
            MaxObservationDistanceKm = 50,
        };
    }

    /// <summary>
    /// Creates a conservative configuration that lightly weights observations vs forecasts.
    /// Suitable for users who prefer forecast-based information even when observations are available.
    /// </summary>
    /// <returns>Weighting configuration with light observation influence</returns>
    public static ConditionWeightingConfig CreateConservative(
        ILogger? logger = null
    )
    {
        logger?.WeightingConfigurationLoaded(4903, "Conservative Configuration");
        return new ConditionWeightingConfig
        {
            ObservationWeight = 1.0, // Full observation weight (data quality filter)
            ShortTermForecastWeight = 0.4, // Keep more forecast influence within acceptable observation age
            HourlyForecastWeight = 0.2, // More stable forecast contribution
            ObservationAgeDecayPerMinute = 0.01, // More gradual decay preserves influence better
            MaxObservationAgeMinutes = 90, // Data quality filter
            ObservationDistanceDecayPerKm = 0.03, // More forgiving distance decay
            MaxObservationDistanceKm = 60, // Data quality filter
        };
    }

    /// <summary>
    /// Creates a progressive configuration that gradually integrates fresh observations with forecasts.
    /// Designed to support the progressive integration approach where few observations don't become dominant.
    /// </summary>
    /// <returns>Weighting configuration supporting gradual observation integration</returns>
    public static ConditionWeightingConfig CreateProgressive(
        ILogger? logger = null
    )
    {
        // Observation and short-term forecast weights are equal here at 0.8, so neither source
        // starts out ahead.
        logger?.WeightingConfigurationLoaded(4904, "Progressive Configuration");
        return new ConditionWeightingConfig
        {
            ObservationWeight = 0.8, // Lower base weight allows forecasts to maintain influence
            ShortTermForecastWeight = 0.8, // Higher forecast weight for progressive balance
            HourlyForecastWeight = 0.5, // Stronger hourly forecast influence for stability
            ObservationAgeDecayPerMinute = 0.04, // Faster decay - observations become less dominant over time
            MaxObservationAgeMinutes = 30, // Shorter max age - observations are primarily for "current" not "trend"
            ObservationDistanceDecayPerKm = 0.05, // Faster distance decay - distant observations have minimal impact
            MaxObservationDistanceKm = 40, // Restricted range - only fully relevant observations
        };
    }

    /// <summary>
    /// Creates a forecast-heavy configuration that prioritizes model predictions over observations.
    /// Designed to support progressive integration where observations build gradual influence.
    /// </summary>
    /// <returns>Weighting configuration emphasizing stable forecasts with optional observation enhancement</returns>
    public static ConditionWeightingConfig CreateForecastHeavy(
        ILogger? logger = null
    )
    {
        // The distance decay of 0.12 per km is the steepest of all presets, even though the cutoff
        // is 40 km.
        logger?.WeightingConfigurationLoaded(4905, "Forecast-Heavy Configuration");
        return new ConditionWeightingConfig
        {
            ObservationWeight = 0.6, // Allows progressive integration
            ShortTermForecastWeight = 0.9, // Stronger forecast foundation
            HourlyForecastWeight = 0.6, // Stronger hourly influence
            ObservationAgeDecayPerMinute = 0.05, // Gentler decay with progressive scaling
            MaxObservationAgeMinutes = 30, // Tighter "current" definition
            ObservationDistanceDecayPerKm = 0.12, // Gentler distance penalty
            MaxObservationDistanceKm = 40, // Tighter geographic focus
        };
    }

    /// <summary>
    /// Creates a lenient configuration that accepts observations from greater distances and ages.
    /// Suitable for users in remote areas with limited weather station coverage.
    /// </summary>
    /// <returns>Weighting configuration with relaxed observation parameters</returns>
    public static ConditionWeightingConfig CreateLenient(
        ILogger? logger = null
    )
    {
        // Lenient keeps the longest limits, 120 minutes and 100 km, with the slowest decay; it is
        // also the fallback for unknown distance.
        logger?.WeightingConfigurationLoaded(4906, "Lenient Configuration");
        return new ConditionWeightingConfig
        {
            ObservationWeight = 1.0,
            ShortTermForecastWeight = 0.5,
            HourlyForecastWeight = 0.3,
            ObservationAgeDecayPerMinute = 0.006,
            MaxObservationAgeMinutes = 120,
            ObservationDistanceDecayPerKm = 0.02,
            MaxObservationDistanceKm = 100,
        };
    }

    /// <summary>
    /// Selects a configuration based on the distance to the nearest observation.
    /// Unknown or large distances fall back to the lenient configuration.
    /// </summary>
    /// <param name="observationDistanceKm">Known distance to nearest observation (null if unknown)</param>
    /// <returns>Optimally balanced configuration for the situation</returns>
    public static ConditionWeightingConfig CreateForDistance(
        double? observationDistanceKm,
        ILogger? logger = null
    )
    {
        // The label mirrors the switch below and must be kept in step with it; null or above 100
        // km reads "Lenient", the same result the switch gives.
        logger?.WeightingConfigurationLoaded(4907, $"Configuration: {(observationDistanceKm == null || observationDistanceKm > 100 ? "Lenient" :
            observationDistanceKm <= 5 ? "Strict" :
            observationDistanceKm <= 12 ? "Balanced" :
            observationDistanceKm <= 25 ? "Progressive" :
            observationDistanceKm <= 50 ? "Forecast-Heavy" :
            "Lenient")}", observationDistanceKm);
        // Arms are tested in order, so each bound is inclusive and takes the band above the
        // previous one: 5 km is Strict, 5.1 km is Balanced, 50 km is Forecast-Heavy. A null
        // distance matches no relational pattern and falls to the discard arm. The configurations
        // built here get no logger, so only the selection message is logged.
        return observationDistanceKm switch
        {
            <= 5 => CreateStrict(),
            <= 12 => CreateBalanced(),
            <= 25 => CreateProgressive(),
            <= 50 => CreateForecastHeavy(),
            _ => CreateLenient() // Assume too far away (over distance threshold - upper range of reliable data points)
        };
    }
}
