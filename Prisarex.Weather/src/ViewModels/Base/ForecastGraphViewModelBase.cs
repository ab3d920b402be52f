/*
 * Shared base for view models that draw hourly and daily forecast charts: it holds the bindable
 * chart state, builds axes and the current-time band, and formats axis labels and tooltips. A
 * subclass calls Initialize, which wires subscriptions, lets the subclass pull data through
 * SyncFromStore, then runs Update. Update refreshes the culture and calls the abstract
 * UpdateCharts and UpdateTiles. TimeFormat and CurrentCulture are static, so every instance and
 * every formatter reads the same values, and any instance's constructor or update overwrites them
 * for all instances. Time-format and localization changes each rerun Update, and OnDisposing
 * detaches the localization handler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Services;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;
using Ms = Microsoft.Extensions;

namespace Prisarex.Weather.ViewModels.Base;

public abstract class ForecastGraphViewModelBase : ActivatableViewModelBase
{
	// Constants
	protected const    int  GraphPrecision      = 2;
	/// <summary>
	/// Number of equal intervals the Y range is split into when SetGraphProperties computes the
	/// step.
	/// </summary>
	protected const    int  VerticalSeparatorCount = 6;
	/// <summary>
	/// Gap between adjacent bars; SetGraphProperties counts it once between each pair of bars, not
	/// after the last one.
	/// </summary>
	public const       double BarGraphSpacing   = 2d;

	// Stores
	protected readonly WeatherDataStore WeatherDataStore;
	protected readonly PreferencesStore Preferences;
	protected readonly StatusStore      StatusStore;

	// Settings
	protected static   TimeFormatUnits TimeFormat = TimeFormatUnits.Hour24;
	/// <summary>
	/// Null until the first Update runs. The daily labeler falls back to invariant culture in that
	/// case, while the other formatters pass it on as is.
	/// </summary>
	protected static   CultureInfo     CurrentCulture;
	/// <summary>
	/// Translucent fill for the band that marks the current hour or day.
	/// </summary>
	private static readonly SKColor    NowMarkerColor = new (255, 191, 41, 64);

	// Label Formatters
	public             Func<double, string>                      HourlyLabelerX           { get; } = FormatHourlyLabelerX;
	public             Func<ChartPoint, string>                  HourlyToolTipLabelFormatter { get; } = FormatHourlyToolTipLabelX;
	/// <summary>
	/// Filled by SetSections with at most one band at the current time, and left empty when there
	/// is no now point.
	/// </summary>
	public             ObservableCollection<RectangularSection>  HourlySections           { get; } = [];
	
	public             Func<double, string>                      DailyLabelerX            { get; } = FormatDailyLabelerX;
	public             Func<ChartPoint, string>                  DailyToolTipLabelFormatter { get; } = FormatDailyToolTipLabelX;
	public             ObservableCollection<RectangularSection>  DailySections            { get; } = [];

	// Define Visual Data
	public abstract    Func<double, string> ValueLabelerY { get; }

	private            string              yaxisLabel = string.Empty;
	public             string              YAxisLabel
	{
		get => yaxisLabel;
		protected set => NotifyOfChange(value, ref yaxisLabel);
	}

	private            bool          showHourlyGraph = true;
	public             bool          ShowHourlyGraph
	{
		get => showHourlyGraph;
		protected set => NotifyOfChange(value, ref showHourlyGraph);
	}

	private            DateTimePoint[] hourlyValues = [];
	public             DateTimePoint[] HourlyValues
	{
		get => hourlyValues;
		protected set => NotifyOfChange(value, ref hourlyValues);
	}
	
	private            double            hourlyGraphWidth = 800;
	public             double            HourlyGraphWidth
	{
		get => hourlyGraphWidth;
		protected set => NotifyOfChange(value, ref hourlyGraphWidth);
	}

	private            int               hourlyHorizontalSeparatorCount = 1;
	public             int               HourlyHorizontalSeparatorCount
	{
		get => hourlyHorizontalSeparatorCount;
		protected set => NotifyOfChange(value, ref hourlyHorizontalSeparatorCount);
	}

	private            double            hourlyStep = 1;
	public             double            HourlyStep
	{
		get => hourlyStep;
		protected set => NotifyOfChange(value, ref hourlyStep);
	}

	private            bool          showDailyGraph = true;
	public             bool          ShowDailyGraph
	{
		get => showDailyGraph;
		protected set => NotifyOfChange(value, ref showDailyGraph);
	}
	
	private            double            dailyGraphWidth = 800;
	public             double            DailyGraphWidth
	{
		get => dailyGraphWidth;
		protected set => NotifyOfChange(value, ref dailyGraphWidth);
	}

	private            int               dailyHorizontalSeparatorCount = 1;
	public             int               DailyHorizontalSeparatorCount
	{
		get => dailyHorizontalSeparatorCount;
		protected set => NotifyOfChange(value, ref dailyHorizontalSeparatorCount);
	}

	private            double            dailyStep = 1;
	public             double            DailyStep
	{
		get => dailyStep;
		protected set => NotifyOfChange(value, ref dailyStep);
	}
	
	// Chart series and axes, built from the values above (the charts bind to these).
	private static readonly SolidColorPaint SeparatorPaint = new(new SKColor(128, 128, 128, 102)) { StrokeThickness = 1 };
	private static readonly SolidColorPaint LabelPaint = new(new SKColor(255, 255, 255, 204));

	public             ISeries[]        HourlySeries
	{
		get => field;
		protected set => NotifyOfChange(value, ref field);
	} = [];

	public             ISeries[]        DailySeries
	{
		get => field;
		protected set => NotifyOfChange(value, ref field);
	} = [];

	/// <summary>
	/// Built once in the initializer; the labeler reads the shared culture and time format each
	/// time it runs, so the axis object is not rebuilt when those change.
	/// </summary>
	public             ICartesianAxis[] HourlyXAxes { get; } = [BuildXAxis(FormatHourlyLabelerX, TimeSpan.FromHours(1))];

	public             ICartesianAxis[] DailyXAxes  { get; } = [BuildXAxis(FormatDailyLabelerX, TimeSpan.FromDays(1))];

	public             ICartesianAxis[] HourlyYAxes
	{
		get => field;
		protected set => NotifyOfChange(value, ref field);
	} = [];

	public             ICartesianAxis[] DailyYAxes
	{
		get => field;
		protected set => NotifyOfChange(value, ref field);
	} = [];

	/// <summary>
	/// UnitWidth and MinStep are both one unit in ticks, so each bar spans one hour or one day and
	/// separators are at least that far apart.
	/// </summary>
	private static Axis BuildXAxis(Func<double, string> labeler, TimeSpan unit) => new()
	{
		// The chart also asks for labels of values outside any date while it measures.
		Labeler = value => value < DateTime.MinValue.Ticks || value > DateTime.MaxValue.Ticks ? string.Empty : labeler(value),
		UnitWidth = unit.Ticks, MinStep = unit.Ticks, TextSize = 14,
		LabelsPaint = LabelPaint, SeparatorsPaint = SeparatorPaint
	};

	/// <summary>
	/// Reads YAxisLabel and ValueLabelerY at call time, so a subclass must set the label before
	/// building. The default lower limit sits just below zero, the same value used as Yi in
	/// SetSections, so the now band and the axis share the same floor.
	/// </summary>
	protected ICartesianAxis[] BuildYAxes(double maxLimit, double step, double minLimit = -0.000001) =>
	[
		new Axis
		{
			Name = YAxisLabel, NameTextSize = 16, NamePaint = LabelPaint, Labeler = ValueLabelerY, TextSize = 14,
			MinLimit = minLimit, MaxLimit = maxLimit, MinStep = step, LabelsPaint = LabelPaint, SeparatorsPaint = SeparatorPaint
		}
	];

	#region Startup and Shutdown

	protected ForecastGraphViewModelBase(PreferencesStore preferencesStore,
	                                     StatusStore statusStore,
	                                     WeatherDataStore weatherDataStore,
	                                     Ms.Logging.ILogger logger)
	{
		ArgumentNullException.ThrowIfNull(logger);
		// A null store fails construction before the shared time format is written.
		WeatherDataStore = weatherDataStore ?? throw new ArgumentNullException(nameof(weatherDataStore));
		Preferences      = preferencesStore ?? throw new ArgumentNullException(nameof(preferencesStore));
		StatusStore      = statusStore      ?? throw new ArgumentNullException(nameof(statusStore));
		// Constructing any instance resets the shared format to the current preference for all
		// instances.
		TimeFormat       = Preferences.SelectedTimeFormatUnit;                          
	}

	/// <summary>
	/// Subscriptions are in place before SyncFromStore runs, and Update comes last so charts and
	/// tiles are built from the synced data.
	/// </summary>
	protected void Initialize()
	{
		SetSubscriptions();
		SyncFromStore();
		Update();
	}

	protected virtual void SetSubscriptions()
	{
		// The shared format is set before Update, so the rebuilt labels and tiles use the new
		// format.
		Preferences.Subscribe(x => x.SelectedTimeFormatUnit, (o) =>
		                                                     {
			                                                     TimeFormat = o;
			                                                     Update();
		                                                     });

		// The localization service is a static singleton, so this handler keeps the instance
		// reachable until OnDisposing removes it.
		LocalizationService.Instance.PropertyChanged += OnLocalizationChanged;
	}
	
	protected void Update()
	{
		// The culture is refreshed first because the formatters that run while charts and tiles
		// rebuild read it.
		CurrentCulture  = LocalizationService.Instance.CurrentCulture;
		UpdateCharts();
		UpdateTiles();
	}

	#endregion

	#region Charts Helpers

	protected abstract void SyncFromStore();
	
	protected abstract void UpdateCharts();

	protected abstract void BuildHourlyGraph();

	protected abstract void BuildDailyGraph();
	
	protected static void SetGraphProperties(int                                      dataLength,
	                                         double                                   barWidth,
	                                         double                                   multiplier,
	                                         double                                   maxValue,
	                                         out          double                      width,
	                                         out          int                         separatorCount,
	                                         out          double                      maxLimit,
	                                         out          double                      step)
	{
		// For 24 bars of width 30: separatorCount is 23 and width is 24*(2+30)-2 = 766. The
		// multiplier sets how finely the top is rounded up. With multiplier 10 and maxValue 17.34,
		// Ceiling(173.4) is 174, so maxLimit is 17.4 and step is Round(17.4/6, 2) = 2.9. A
		// dataLength of zero gives -1 separators and a width of -2.
		separatorCount = dataLength - 1;
		width          = dataLength * (BarGraphSpacing + barWidth) - BarGraphSpacing;
		maxLimit       = Math.Ceiling(maxValue*multiplier) / multiplier;
		step           = Math.Round(maxLimit / VerticalSeparatorCount, GraphPrecision, MidpointRounding.AwayFromZero);
	}
	
	protected static void SetSections(ObservableCollection<RectangularSection> sections,
	                                  DateTimePoint                             nowPoint,
	                                  DateTime                                  nowDate,
	                                  double                                    limit,
	                                  long                                      offset)
	{
		// Clearing first means repeated calls replace the band instead of adding another one. A
		// null now point leaves the collection empty.
		sections.Clear();
		if ( nowPoint is null ) return;
		
		// Long is able to handle more ticks than a double
		long nowTicks = nowDate.Ticks;
		// The band reaches offset ticks on each side of now and runs vertically from just below
		// zero up to limit, on the first X and Y axes.
		sections.Add(
		             new RectangularSection 
		             {
			             Xi        = nowTicks - offset,
			             Xj        = nowTicks + offset,
			             Yi        = -0.000001,
			             Yj        = limit,
			             Fill      = new SolidColorPaint(NowMarkerColor),
			             ScalesXAt = 0,
			             ScalesYAt = 0,
		             }
		            );
	}
	
	#endregion

	#region Label Formatters

	protected abstract void UpdateTiles();

	private static string FormatHourlyLabelerX(double dateTimeTicks)
	{
		// A value of -1 yields no label.
		if (dateTimeTicks.Equals(-1)) return string.Empty;
		DateTime dateTime = new DateTime((long)dateTimeTicks);
		
		try
		{
			// If formatting with the current culture throws, the call is retried with invariant
			// culture. The culture argument only affects the midnight date; other hours go through
			// FormatTimeStamp, which reads CurrentCulture itself.
			return FormatHourLabel(CurrentCulture, ref dateTime);
		}
		catch (Exception)
		{
			return FormatHourLabel(CultureInfo.InvariantCulture, ref dateTime);
		}
		
		static string FormatHourLabel(CultureInfo culture, ref DateTime dateTime)
		{
			// If the time is 12 AM, show the date.
			if ( dateTime.Hour % 24 == 0 )
			{
				return dateTime.ToString("(M/d)", culture);
			}

			// Only hours divisible by three get a label: 15:00 gives a time, while 14:00 and 16:00
			// give empty strings.
			switch (dateTime.Hour % 3)
			{
				case 1:
				case 2:
					return string.Empty;
				default:
					return FormatTimeStamp(dateTime, addDate: false);
			}
		}
	}

	/// <summary>
	/// Any format other than TwelveHour gives 24-hour text, so 15:00 is "15:00". In twelve-hour
	/// mode it is "3 PM" with an English culture, and the minutes are dropped. With addDate, the
	/// text is prefixed with month/day as "M/d - ".
	/// </summary>
	protected static string FormatTimeStamp(DateTime dateTime, bool addDate = true)
	{
		string result;
		
		if ( !addDate )
		{
			result = TimeFormat != TimeFormatUnits.TwelveHour
				   ? dateTime.ToString("H:mm", CurrentCulture)
				   : dateTime.ToString("h tt", CurrentCulture);

			return result;
		}

		result = TimeFormat != TimeFormatUnits.TwelveHour
			   ? dateTime.ToString("M/d - H:mm", CurrentCulture)
			   : dateTime.ToString("M/d - h tt", CurrentCulture);

		return result;
	}

	private static string FormatHourlyToolTipLabelX(ChartPoint point)
	{
		// The cast requires the series to be built from DateTimePoint values; any other point type
		// throws here.
		DateTime dateTime = ((DateTimePoint)point.Context.DataSource!).DateTime;
		DateTime now      = TimeService.Instance.Now;
		
		// Now, add something to identify the first grid line if the first is now.
		bool isNow = dateTime.Date == now.Date && dateTime.Hour == now.Hour;
		
		// Because the match is on date and hour, a point at 14:00 gets the prefix for any current
		// time from 14:00 to 14:59.
		string label = isNow
					 ? $"Now: "
					 : string.Empty;

		return label + $"{FormatTimeStamp(dateTime)}";
	}

	private static string FormatDailyLabelerX(double value)
	{
		if (value.Equals(-1)) return string.Empty;
		DateTime dateTime = new DateTime((long)value);
		
		// Invariant culture is used when no Update has set the shared culture yet. A formatting
		// exception also retries with invariant culture.
		CultureInfo culture = CurrentCulture ?? CultureInfo.InvariantCulture;
		
		try
		{
			string dateFormat = CultureDateTimeHelper.FormatDateTime(dateTime, DateTimeFormats.DateOnlyNoYear, culture, TimeFormat);
			return dateFormat;
		}
		catch (Exception)
		{
			string dateFormat = CultureDateTimeHelper.FormatDateTime(dateTime, DateTimeFormats.DateOnlyNoYear, CultureInfo.InvariantCulture, TimeFormat);
			return dateFormat;
		}
	}

	private static string FormatDailyToolTipLabelX(ChartPoint point)
	{
		DateTime dateTime = ((DateTimePoint)point.Context.DataSource!).DateTime;
		DateTime now      = TimeService.Instance.Now;
		
		// Now, add something to identify the first grid line if the first is now.
		bool isNow = dateTime.Date == now.Date;
		
		// The match is on calendar date only, so every point of the current day is prefixed
		// "Today: ".
		string label = isNow
					 ? $"Today: "
					 : string.Empty;

		return label + $"{CultureDateTimeHelper.FormatDateTime(dateTime, DateTimeFormats.DateOnlyNoYear, CurrentCulture, TimeFormat)}";
	}
	
	#endregion Label Formatters
	
	/// <summary>
	/// Removes the handler from the static localization event after base disposal has run.
	/// </summary>
	protected override void OnDisposing()
	{
		base.OnDisposing();
		LocalizationService.Instance.PropertyChanged -= OnLocalizationChanged;
	}
	
	private void OnLocalizationChanged(object? sender, PropertyChangedEventArgs e)
	{
		// Only culture changes and "Item[]", the conventional name for an indexer change, trigger
		// a rebuild; other property changes are ignored.
		if ( e.PropertyName is not ("CurrentCulture" or "Item[]") ) return;
		Update();
	}
}
