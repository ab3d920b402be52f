using System;
using System.Collections.Generic;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Models.Implementation.AirQuality;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.Observations;
using Prisarex.Weather.Models.Implementation.SunMoon;
using Prisarex.Weather.Models.Implementation.WeatherAlerts;
using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Stores;

/// <summary>
/// Represents a store for managing weather forecast data, including hourly, daily, and short-term forecast information.
/// </summary>
public class WeatherDataStore : ModelBase {

    /// <summary>
    /// Holds the short-term forecast information.
    /// </summary>
    private ShortTermForecastPoint[]? _shortTermForecast;

    /// <summary>
    /// Gets or sets the short-term forecast data for weather details.
    /// </summary>
    public ShortTermForecastPoint[]? ShortTermForecast {
        get => _shortTermForecast;
        set => NotifyOfChange(value, ref _shortTermForecast);
    }

    /// <summary>
    /// Holds the current forecast
    /// </summary>
    private DetailedForecastPoint? _currentForecast;

    /// <summary>
    /// Gets or sets the detailed weather forecast data for a specific period.
    /// </summary>
    public DetailedForecastPoint? CurrentForecast {
        get => _currentForecast;
        set {
            // IsCurrentForecastValid is computed from CurrentForecast and has no setter, so its
            // notification must be raised here by hand or bound views keep the old value.
            NotifyOfChange(value, ref _currentForecast);
            UpdateProperty(nameof(IsCurrentForecastValid));
        }
    }

    /// <summary>
    /// Current weather observation data.
    /// </summary>
    private WeatherObservation? _weatherObservation;

    /// <summary>
    /// Gets or sets the current weather observation data, including temperature, humidity, wind speed, and barometric pressure.
    /// </summary>
    public WeatherObservation? WeatherObservation {
        get => _weatherObservation;
        set => NotifyOfChange(value, ref _weatherObservation);
    }

    /// <summary>
    /// Hour weather forecast points array.
    /// </summary>
    private HourlyForecastPoint[] _hourlyForecast = Array.Empty<HourlyForecastPoint>();

    /// <summary>
    /// Holds an array of hourly weather forecast points.
    /// </summary>
    public HourlyForecastPoint[] HourlyForecast {
        get => _hourlyForecast;
        set {
            // Both validity flags are read from HourlyForecast, so both must be notified whenever
            // it changes.
            NotifyOfChange(value, ref _hourlyForecast);
            UpdateProperty(nameof(IsHourlyForecastValid));
			// IsDailyForecastValid has no data of its own and follows HourlyForecast exactly.
			UpdateProperty(nameof(IsDailyForecastValid));
        }
    }

    /// <summary>
    /// Visible days count
    /// </summary>
    private int? _visibleDaysCount = 10;

    /// <summary>
    /// Holds the number of days that are visible in the interface.
    /// </summary>
    public int? VisibleDaysCount {
        get => _visibleDaysCount;
        // Starts at 10; null is accepted and passed on to bindings unchanged.
        set => NotifyOfChange(value, ref _visibleDaysCount);
    }

    /// <summary>
    /// Current condition data, including temperature, precipitation, weather, and night.
    /// </summary>
    private CurrentCondition? _currentCondition;

    /// <summary>
    /// Gets or sets the current condition data.
    /// </summary>
    public CurrentCondition? CurrentCondition {
        get => _currentCondition;
        set => NotifyOfChange(value, ref _currentCondition);
    }

    /// <summary>
    /// Represents an array of air quality data points, including metrics for
    /// pollutants such as ammonia, carbon dioxide, nitrogen oxides,
    /// ozone, particulate matter, and sulfur dioxide, along with corresponding units.
    /// </summary>
    private AirQualityPoint[] _hourlyAirQualityPoints = Array.Empty<AirQualityPoint>();

    /// <summary>
    /// Holds an array of air quality data points, including metrics for pollutants such as NH₃, CO₂, NO₂, O₃, PM10, and SO₂,
    /// </summary>
    public AirQualityPoint[] HourlyAirQualityPoints {
        get => _hourlyAirQualityPoints;
        set {
            // IsAirQualityValid depends on this array and has no notification of its own.
            NotifyOfChange(value, ref _hourlyAirQualityPoints);
            UpdateProperty(nameof(IsAirQualityValid));
        }
    }

    /// <summary>
    /// Represents a data structure containing information about
    /// the rise and set times of the moon, sun, twilight phases,
    /// and relevant details about the sun and moon's positions.
    /// It aggregates multiple timing events and positional attributes
    /// useful for applications requiring solar and lunar phase tracking.
    /// </summary>
    private SunMoonPoint? _sunMoonPoint;

    /// <summary>
    /// Gets or sets the sun and moon data, including rise and set times.
    /// </summary>
    public SunMoonPoint? SunMoonPoint {
        get => _sunMoonPoint;
        set {
            // IsSunMoonPointValid depends on this value and has no notification of its own.
            NotifyOfChange(value, ref _sunMoonPoint);
            UpdateProperty(nameof(IsSunMoonPointValid));
        }
    }

    /// <summary>
    /// The collection of active weather alerts for the current location.
    /// </summary>
    private IReadOnlyList<WeatherAlertItem> _weatherAlerts = Array.Empty<WeatherAlertItem>();

    /// <summary>
    /// Gets or sets the collection of active weather alerts for the current location.
    /// </summary>
    public IReadOnlyList<WeatherAlertItem> WeatherAlerts {
        get => _weatherAlerts;
        set {
            // HasWeatherAlerts is computed from this list, so it needs its own notification. An
            // empty list reads as no alerts.
            NotifyOfChange(value, ref _weatherAlerts);
            UpdateProperty(nameof(HasWeatherAlerts));
        }
    }

    /// <summary>
    /// Gets a value indicating whether there are any active weather alerts.
    /// </summary>
    public bool HasWeatherAlerts => WeatherAlerts is { Count: > 0 };

    /// <summary>
    /// Gets a value indicating whether the current forecast object is valid.
    /// </summary>
    public bool IsCurrentForecastValid => CurrentForecast is not null;

    /// <summary>
    /// Gets a value indicating whether the hourly forecast object is valid.
    /// </summary>
    public bool IsHourlyForecastValid => HourlyForecast is not null;

    /// <summary>
    /// Gets a value indicating whether the daily forecast object is valid.
    /// </summary>
	public bool IsDailyForecastValid => HourlyForecast is not null;

    /// <summary>
    /// Gets a value indicating whether the sun and moon data is valid.
    /// </summary>
    public bool IsSunMoonPointValid => SunMoonPoint is not null;
    
    /// <summary>
    /// Gets a value indicating whether the air quality data is valid.
    /// </summary>
    public bool IsAirQualityValid => HourlyAirQualityPoints is not null;
}
