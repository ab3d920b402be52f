using Avalonia;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Widgets.HourlyForecast.ViewModel;

/// <summary>
/// The dashboard's hourly strip: the hours from the start of today at the location, scrolled so
/// the current hour is in view.
/// </summary>
public class HourlyForecastWidgetViewModel : ModelBase
{
	private const int ForecastHours = 48;

	private readonly WeatherDataStore _weatherDataStore;
	private readonly PreferencesStore _preferencesStore;

	private double _lastViewBoxWidth;

	public HourlyForecastPoint[] Points { get => field; set => NotifyOfChange(value, ref field); } = [];

	public TemperatureUnits TemperatureUnit { get => field; set => NotifyOfChange(value, ref field); }

	public TimeFormatUnits TimeFormat { get => field; set => NotifyOfChange(value, ref field); }

	public Vector ScrollOffset { get => field; set => NotifyOfChange(value, ref field); }

	public bool IsDataAvailable { get => field; set => NotifyOfChange(value, ref field); }

	public HourlyForecastWidgetViewModel()
	{
		_weatherDataStore = ApplicationHelper.GetService<WeatherDataStore>();
		_preferencesStore = ApplicationHelper.GetService<PreferencesStore>();

		FilterHours(_weatherDataStore.HourlyForecast);
		TemperatureUnit = _preferencesStore.SelectedTemperatureUnit;
		TimeFormat = _preferencesStore.SelectedTimeFormatUnit;
		IsDataAvailable = _weatherDataStore.IsHourlyForecastValid;

		_preferencesStore.Subscribe(x => x.SelectedTemperatureUnit, value => TemperatureUnit = value);
		_preferencesStore.Subscribe(x => x.SelectedTimeFormatUnit, value => TimeFormat = value);
		_weatherDataStore.Subscribe(x => x.HourlyForecast, value =>
		{
			FilterHours(value);
			ScrollToCurrent(_lastViewBoxWidth);
		});
		_weatherDataStore.Subscribe(x => x.IsHourlyForecastValid, value => IsDataAvailable = value);
	}

	/// <summary>
	/// Each hour gets an equal share of the strip's width, so the offset is that share times the
	/// current hour's index.
	/// </summary>
	public void ScrollToCurrent(double viewBoxWidth)
	{
		_lastViewBoxWidth = viewBoxWidth;

		var points = Points;
		var index = Array.FindIndex(points, x => x.IsCurrent);
		if (index < 0 || points.Length == 0)
			return;

		ScrollOffset = new Vector(Math.Max(0, viewBoxWidth / points.Length * index), 0);
	}

	private void FilterHours(HourlyForecastPoint[]? points)
	{
		if (points is null)
			return;

		var today = TimeService.Instance.LocationNow.Date;
		Points = points.Where(x => x.DateObject.HasValue && x.DateObject.Value >= today)
			.Take(ForecastHours)
			.ToArray();
	}
}
