/*
 * Turns the hourly forecast held by WeatherDataStore into today's precipitation tiles and two
 * column charts, one per hour and one per calendar day, in the user's chosen distance unit.
 * Subscriptions on the distance unit and the hourly forecast copy each new value into a field and
 * call Update, while SyncFromStore reads both without updating. UpdateCharts sets the Y axis
 * label, then builds the hourly graph and then the daily graph from the same hourly array. The
 * unit is kept in a static field, so every instance shares it, and the static tile and axis-label
 * formatters read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.Precipitation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class PrecipitationViewModel : ForecastGraphViewModelBase
{
	/// <summary>
	/// Take keeps ForecastHours + 1 hourly points, so the hourly chart has at most 37 columns.
	/// </summary>
	private const int ForecastHours = 36;
	/// <summary>
	/// Image path pattern for tiles; CreateTile puts the image key in place of {0}.
	/// </summary>
	private const string WeatherImageBaseUri = "Resources/Weather_images/{0}.png";
	/// <summary>
	/// Per-column widths, passed to SetGraphProperties for the total graph width and to
	/// BuildColumns as the maximum bar width.
	/// </summary>
	public const double HourlySegmentWidth = 32.0;
	public const double DailySegmentWidth = 68.2;
	/// <summary>
	/// Starts as metric until a subscription or SyncFromStore supplies the preference.
	/// </summary>
	private static DistanceUnits _distanceUnits = DistanceUnits.Metric;
    /// <summary>
    /// Null or empty makes UpdateTiles and both graph builders return without changing anything.
    /// </summary>
    private HourlyForecastPoint[]? _hourlyForecast;
	
	public PrecipitationTile? TotalPrecipTile { get => field; private set => NotifyOfChange(value, ref field); }
	public PrecipitationTile? RainTile { get => field; private set => NotifyOfChange(value, ref field); }
	public PrecipitationTile? ShowerTile { get => field; private set => NotifyOfChange(value, ref field); }
	public PrecipitationTile? SnowFallTile { get => field; private set => NotifyOfChange(value, ref field); }
	public PrecipitationTile? SnowDepthTile { get => field; private set => NotifyOfChange(value, ref field); }
	public override Func<double, string> ValueLabelerY { get; } = FormatValueLabelerY;
	public string? MeasurementText { get => field; private set => NotifyOfChange(value, ref field); }
	public double HourlyMaxLimit { get => field; private set => NotifyOfChange(value, ref field); } = 1;
	public double DailyMaxLimit { get => field; private set => NotifyOfChange(value, ref field); } = 1;
	public LiveChartsCore.Defaults.DateTimePoint[] DailyValues { get => field; private set => NotifyOfChange(value, ref field); } = [];
	
	public PrecipitationViewModel(PreferencesStore preferencesStore, StatusStore statusStore, WeatherDataStore weatherDataStore, ILogger<PrecipitationViewModel> logger)
        : base(preferencesStore, statusStore, weatherDataStore, logger)
	{
		Initialize();
	}
    
    protected override void SetSubscriptions()
	{
		base.SetSubscriptions();
		
		Preferences.Subscribe(x => x.SelectedDistanceUnit, o =>
		{
			_distanceUnits = o;
			Update();
		});
		
		WeatherDataStore.Subscribe(x => x.HourlyForecast, value =>
		{
			_hourlyForecast = value;
			Update();
		});
	}
	
	protected override void SyncFromStore()
	{
		_distanceUnits = Preferences.SelectedDistanceUnit;
		_hourlyForecast = WeatherDataStore.HourlyForecast;
	}
	
	/// <summary>
	/// A null value is formatted as zero, so a tile always shows a number; for example, null gives
	/// the same text as 0.
	/// </summary>
	private static PrecipitationTile CreateTile(string title, double? value, string imageKey)
	{
		var formatted = value != null
			? ConversionHelper.FormatLength(value, _distanceUnits, false)
			: ConversionHelper.FormatLength(0d, _distanceUnits, false);
		
		return new PrecipitationTile(title, formatted, string.Format(WeatherImageBaseUri, imageKey), true);
	}
	
	protected override void UpdateCharts()
	{
		YAxisLabel = _distanceUnits == DistanceUnits.Metric
			? LocalizationService.Instance["PrecipitationMm"]
			: LocalizationService.Instance["PrecipitationIn"];
		
		// Build the graphs
		BuildHourlyGraph();
		BuildDailyGraph();
	}

	protected override void UpdateTiles()
	{
		// Returning here keeps the tiles from the previous update.
		if (_hourlyForecast == null || _hourlyForecast.Length == 0)
		{
			return;
		}

		var now = TimeService.Instance.LocationNow;
		// Hourly points with no DateObject never match today's date and are left out.
		var todayForecast = _hourlyForecast
			.Where(x => x.DateObject?.Date == now.Date)
			.ToArray();

		// Total precipitation
		var totalPrecip = todayForecast.Sum(x => x.Precipitation);
		TotalPrecipTile = CreateTile(LocalizationService.Instance["TotalPrecip"], totalPrecip, "08_wet_color");

		// Total rain
		var totalRain = todayForecast.Sum(x => x.Rain);
		RainTile = CreateTile(LocalizationService.Instance["Rain"], totalRain, "12_rainstorm_color");

		// Total showers
		var totalShowers = todayForecast.Sum(x => x.Showers);
		ShowerTile = CreateTile(LocalizationService.Instance["Showers"], totalShowers, "09_light_rain_color");

		// Total snowfall
		var totalSnowFall = todayForecast.Sum(x => x.Snowfall);
		SnowFallTile = CreateTile(LocalizationService.Instance["Snowfall"], totalSnowFall * 10, "20_snowstorm_color");

		// Maximum snow depth
		var maxSnowDepth = todayForecast.Max(x => x.SnowDepth);
		SnowDepthTile = CreateTile(LocalizationService.Instance["SnowDepth"], maxSnowDepth * 1000, "22_snow_color");

		// Update the measurement text
		MeasurementText = _distanceUnits == DistanceUnits.Metric
			? LocalizationService.Instance["InMillimeters"]
			: LocalizationService.Instance["InInches"];
	}

	protected override void BuildHourlyGraph()
	{
		var roundingUnits = Math.Pow(10, 2);

		if (_hourlyForecast == null || _hourlyForecast.Length == 0)
		{
			return;
		}

		var now = TimeService.Instance.LocationNow;
		// The window starts six hours before today's local midnight, so at 14:20 it starts at
		// 18:00 of the previous day. Keeping the first 37 matching points in array order then
		// reaches 06:00 tomorrow when the points are consecutive hours.
		var fourHoursAgo = now.Date.AddHours(-6);
		
		// Points as DateTimePoint map a lot cleaner to the graph
		HourlyValues = _hourlyForecast
			.Where(x => x.DateObject.HasValue && x.DateObject.Value >= fourHoursAgo)
			.Take(ForecastHours + 1)
			.Select(x => new LiveChartsCore.Defaults.DateTimePoint(x.DateObject!.Value, 
				ConversionHelper.FormatLengthValue(x.Precipitation, _distanceUnits).GetValueOrDefault()))
			.ToArray();

		// An empty window or one with no precipitation hides the hourly graph and leaves its
		// width, axes, sections and series as they were.
		if (HourlyValues.Length == 0 || HourlyValues.All(x => x.Value == 0.0d))
		{
			ShowHourlyGraph = false;
			return;
		}

		ShowHourlyGraph = true;
		
		var max = HourlyValues.Max(x => x.Value)!.Value;
		
		// SetGraphProperties derives the width, separator count, Y limit and step from the point
		// count, the segment width, the rounding value 100 and the largest value.
		SetGraphProperties(HourlyValues.Length, HourlySegmentWidth, roundingUnits, max,
			out var totalWidth, out var separatorCount, out var maxLimit, out var step);

		// Set the variables
		HourlyGraphWidth = totalWidth;
		HourlyHorizontalSeparatorCount = separatorCount;
		HourlyMaxLimit = maxLimit;
		HourlyStep = step;

		// Current time cut down to the hour, e.g. 14:20 becomes 14:00, used as the marker position
		// for SetSections.
		var todayDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);

		// Set the sections
		var currentPoint = HourlyValues.FirstOrDefault(x => x.DateTime.Date == now.Date && x.DateTime.Hour == now.Hour);
		// currentPoint is null when no point falls in the current hour; the half-hour span is
		// passed to SetSections in ticks.
		var todayTicks = TimeSpan.FromMinutes(30).Ticks;
		SetSections(HourlySections, currentPoint, todayDate, HourlyMaxLimit, todayTicks);
		HourlySeries = [BuildColumns(HourlyValues, "#3F75FF", HourlySegmentWidth, HourlyToolTipLabelFormatter)];
		HourlyYAxes = BuildYAxes(HourlyMaxLimit, HourlyStep);
	}

	protected override void BuildDailyGraph()
	{
		var roundingUnits = Math.Pow(10, 2);

		if (_hourlyForecast == null || _hourlyForecast.Length == 0)
		{
			return;
		}

		var now = TimeService.Instance.LocationNow;
		var todayDate = now.Date;
		
		// Points as DateTimePoint map a lot cleaner to the graph
		var dailyValues = new List<LiveChartsCore.Defaults.DateTimePoint>();

		// Unlike the hourly graph, every dated point is used, so the chart gets one column per
		// calendar day in the forecast.
		var forecastForMonth = _hourlyForecast.Where(x => x.DateObject!.HasValue);

		foreach (var group in forecastForMonth.GroupBy(y => y.DateObject!.Value.Date))
		{
			var date = group.Key;

			// A nullable Sum skips null conversions and yields 0 when there are none, so .Value
			// does not throw; for example, hourly 0.4, 1.1 and 0.5 give a column of 2.0.
			var totalPrecipitation = group.Sum(x => ConversionHelper.FormatLengthValue(x.Precipitation, _distanceUnits))!.Value;

			dailyValues.Add(new LiveChartsCore.Defaults.DateTimePoint(date, totalPrecipitation));
		}

		DailyValues = dailyValues.ToArray();

		if (DailyValues.Length == 0 || DailyValues.All(x => x.Value == 0.0d))
		{
			ShowDailyGraph = false;
			return;
		}

		ShowDailyGraph = true;
		
		SetGraphProperties(DailyValues.Length, DailySegmentWidth, roundingUnits, DailyValues.Max(x => x.Value)!.Value,
			out var totalWidth, out var dailySeparatorCount, out var dailyMaxLimit, out var dailyStep);

		// Set the variables
		DailyGraphWidth = totalWidth;
		DailyHorizontalSeparatorCount = dailySeparatorCount;
		DailyMaxLimit = dailyMaxLimit;
		DailyStep = dailyStep;

		// Set the sections
		var currentPoint = DailyValues.FirstOrDefault(x => x.DateTime.Date == todayDate);
		var todayTicks = TimeSpan.FromHours(12.5).Ticks; // Some arbitrary number
		// The marker sits at today's midnight, and currentPoint is null if today has no forecast
		// points.
		SetSections(DailySections, currentPoint, todayDate, DailyMaxLimit, todayTicks);
		DailySeries = [BuildColumns(DailyValues, "#46C771", DailySegmentWidth, DailyToolTipLabelFormatter)];
		DailyYAxes = BuildYAxes(DailyMaxLimit, DailyStep);
	}

	/// <summary>
	/// Columns use the hex colour parsed by SkiaSharp, a 1-pixel black outline and a bar width
	/// capped at the segment width; the tooltip's X label comes from the given formatter.
	/// </summary>
	private static ColumnSeries<LiveChartsCore.Defaults.DateTimePoint> BuildColumns(LiveChartsCore.Defaults.DateTimePoint[] values,
		string color, double maxBarWidth, Func<ChartPoint, string> toolTip) => new()
	{
		Values = values, Fill = new SolidColorPaint(SKColor.Parse(color)), Stroke = new SolidColorPaint(SKColors.Black) { StrokeThickness = 1 },
		Padding = 2, MaxBarWidth = maxBarWidth, XToolTipLabelFormatter = point => toolTip(point)
	};

	/// <summary>
	/// Metric labels use one decimal with group separators, e.g. 1234.56 shows as 1,234.6; imperial
	/// labels use two to three decimals, e.g. 0.5 shows as 0.50 and 0.1234 as 0.123. Separators
	/// follow the current culture.
	/// </summary>
	private static string FormatValueLabelerY(double value)
	{
		return _distanceUnits == DistanceUnits.Metric
			? String.Format("{0:n1}", value)
			: String.Format("{0:0.00#}", value);
	}
}
