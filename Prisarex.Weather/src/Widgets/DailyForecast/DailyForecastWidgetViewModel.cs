/*
 * Builds a day-by-day forecast of up to ten days from the weather data store's hourly points. It
 * also mirrors the store's validity flag and the preferred temperature unit. The constructor fills
 * all three from the stores' current values, then subscribes so later store changes update them. A
 * new hourly forecast is regrouped and then re-scrolled using the viewport width remembered from
 * the last ScrollToCurrent call.
 */
using Avalonia;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Widgets.DailyForecast;

public class DailyForecastWidgetViewModel : ModelBase
{
	/// <summary>
	/// Upper bound on the days kept; the count actually produced is published to the store as
	/// VisibleDaysCount.
	/// </summary>
	private const int ForecastDays = 10;

	private readonly WeatherDataStore _weatherDataStore;
	private readonly PreferencesStore _preferencesStore;
	private readonly StatusStore _statusStore;

	/// <summary>
	/// Stays zero until ScrollToCurrent is first called, so an earlier hourly update scrolls to
	/// offset 0.
	/// </summary>
	private double _lastViewBoxWidth;

	private DailyForecastPoint[] _dailyForecast = [];
	public DailyForecastPoint[] DailyForecast
	{
		get => _dailyForecast;
		set => NotifyOfChange(value, ref _dailyForecast);
	}

	private TemperatureUnits _temperatureUnit;
	public TemperatureUnits TemperatureUnit
	{
		get => _temperatureUnit;
		set => NotifyOfChange(value, ref _temperatureUnit);
	}

	private Vector _scrollOffsetValue;
	public Vector ScrollOffsetValue
	{
		get => _scrollOffsetValue;
		set => NotifyOfChange(value, ref _scrollOffsetValue);
	}

	private bool _isDataAvailable;
	public bool IsDataAvailable
	{
		get => _isDataAvailable;
		set => NotifyOfChange(value, ref _isDataAvailable);
	}

	public DailyForecastWidgetViewModel()
	{
		_weatherDataStore = ApplicationHelper.GetService<WeatherDataStore>()!;
		_preferencesStore = ApplicationHelper.GetService<PreferencesStore>()!;
		_statusStore      = ApplicationHelper.GetService<StatusStore>()!;

		var hourlyForecast = _weatherDataStore.HourlyForecast;
		FilterDailyForecast(hourlyForecast);

		TemperatureUnit = _preferencesStore.SelectedTemperatureUnit;
		IsDataAvailable = _weatherDataStore.IsHourlyForecastValid;

		SetSubscriptions();
	}

	public void ScrollToCurrent(double viewBoxWidth)
	{
		var dailyForecast = DailyForecast;
		if (dailyForecast is null) return;

		_lastViewBoxWidth = viewBoxWidth;

		var index = Array.FindIndex(dailyForecast, x => x.IsCurrent);
		// With no entry for today, the current scroll position is left unchanged.
		if (index < 0) return;

		// Each day gets an equal share of the width: 1000 wide, 10 days, today at index 2 gives
		// 1000 / 10 * 2 = 200.
		var offset = viewBoxWidth / dailyForecast.Length * index;
		ScrollOffsetValue = new Vector(offset < 0 ? 0 : offset, 0);
	}

	private void SetSubscriptions()
	{
		_preferencesStore.Subscribe(x => x.SelectedTemperatureUnit, value =>
		{
			TemperatureUnit = value;
		});

		_weatherDataStore.Subscribe(x => x.HourlyForecast, value =>
		{
			FilterDailyForecast(value);
			// Runs after filtering so the index is looked up in the new array.
			ScrollToCurrent(_lastViewBoxWidth);
		});

		_weatherDataStore.Subscribe(x => x.IsHourlyForecastValid, value =>
		{
			IsDataAvailable = value;
		});
	}

	private void FilterDailyForecast(HourlyForecastPoint[]? points)
	{
		// A null input keeps the previous forecast and VisibleDaysCount.
		if (points is null) return;

		var now        = TimeService.Instance.LocationNow;
		var today      = now.Date;
		// Drops undated and past points, groups the rest by calendar day and discards days where
		// no point has a temperature.
		var processed  = points.Where(x => x.DateObject.HasValue && x.DateObject.Value.Date >= today)
			.GroupBy(y => y.DateObject!.Value.Date)
			.Where(x => x.Any(y => y.Temperature.HasValue))
			.ToArray();

		// Max and Min over nullable temperatures skip nulls, so each kept day gets a high and low.
		DailyForecast = processed.Take(ForecastDays).Select(day =>
		{
			return new DailyForecastPoint
			{
				IsDayTime              = true,
				DateObject             = DateOnly.FromDateTime(day.Key),
				WeatherCode            = day.Max(x => x.WeatherCode),
				PrecipitationProbability = day.Max(x => x.PrecipitationProbability),
				HighTemp               = day.Max(x => x.Temperature),
				LowTemp                = day.Min(x => x.Temperature),
				IsCurrent              = day.Key == today
			};
		}).ToArray();

		_weatherDataStore.VisibleDaysCount = DailyForecast.Length;
	}

}
