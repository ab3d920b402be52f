/*
 * Turns the hourly forecast held in WeatherDataStore into relative-humidity displays: four tiles
 * for today and two line charts, one hourly and one per day. The forecast array is the only shared
 * state. SyncFromStore sets it, and so does the store subscription, whose callback then calls the
 * base Update. UpdateTiles, BuildHourlyGraph and BuildDailyGraph are overrides that each read that
 * array and return without changing anything when it is null or empty. Chart widths, separators
 * and sections come from base-class helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiveChartsCore.Defaults;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation.Precipitation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class HumidityViewModel : ForecastGraphViewModelBase
{
    #region Public Properties

    /// <summary>
    /// Shows the forecast point for today's current local hour, or "-" when that point has no
    /// humidity value.
    /// </summary>
    public PrecipitationTile CurrentHumidityTile
    {
        get => field;
        private set => NotifyOfChange(value, ref field);
    }

    public PrecipitationTile HighHumidityTile
    {
        get => field;
        private set => NotifyOfChange(value, ref field);
    }

    public PrecipitationTile LowHumidityTile
    {
        get => field;
        private set => NotifyOfChange(value, ref field);
    }

    /// <summary>
    /// Its text is the rating string ForecastHelper derives from the current hour's point, shown
    /// with the soil-moisture image.
    /// </summary>
    public PrecipitationTile SmsiTile
    {
        get => field;
        private set => NotifyOfChange(value, ref field);
    }

    /// <summary>
    /// Upper limit passed to SetSections and BuildYAxes for each chart; at 110 it is above the 100%
    /// humidity ceiling.
    /// </summary>
    public double HourlyMaxLimit { get; } = 110;
    public double DailyMaxLimit { get; } = 110;

    /// <summary>
    /// One point per calendar date in the forecast, holding that day's highest humidity, with a
    /// null reading counted as 0.
    /// </summary>
    public DateTimePoint[] DailyMaxValues
    {
        get => field;
        private set => NotifyOfChange(value, ref field);
    } = [];

    /// <summary>
    /// Lowest humidity per date; because null readings count as 0, a day with any null hour gets a
    /// minimum of 0.
    /// </summary>
    public DateTimePoint[] DailyMinValues
    {
        get => field;
        private set => NotifyOfChange(value, ref field);
    } = [];

    public override Func<double, string> ValueLabelerY { get; } = FormatValueLabelerY;

    #endregion

    #region Private Fields

    /// <summary>
    /// The hourly chart keeps at most this many points plus one.
    /// </summary>
    private const int ForecastHours = 36;

    private const string WeatherImageBaseUri = "Resources/Weather_images/{0}.png";
    private const string RootImageBaseUri = "Resources/{0}.png";

    /// <summary>
    /// Per-point widths handed to SetGraphProperties together with the point count.
    /// </summary>
    private const double HourlySegmentWidth = 32;
    private const double DailySegmentWidth = 68.2;

    /// <summary>
    /// Latest hourly forecast; null until SyncFromStore or the subscription assigns it.
    /// </summary>
    private HourlyForecastPoint[]? _hourlyForecast;

    #endregion

    #region Constructor

    public HumidityViewModel(PreferencesStore preferencesStore,
        StatusStore statusStore,
        WeatherDataStore weatherDataStore,
        ILogger<HumidityViewModel> logger)
        : base(preferencesStore, statusStore, weatherDataStore, logger)
    {
        Initialize();
    }

    #endregion

    #region Store Subscriptions

    /// <inheritdoc />
    protected override void SetSubscriptions()
    {
        // Keeps the base subscriptions before adding the forecast one.
        base.SetSubscriptions();

        WeatherDataStore.Subscribe(x => x.HourlyForecast, o =>
        {
            _hourlyForecast = o;
            // The field is assigned before Update, so the rebuild reads the new array.
            Update();
        });
    }

    #endregion

    protected override void SyncFromStore()
    {
        // Only copies the store value; no rebuild is triggered here.
        _hourlyForecast = WeatherDataStore.HourlyForecast;
    }

    #region Private Methods

    private static PrecipitationTile CreateTile(string title, string value, string imagePath)
    {
        return new PrecipitationTile(title, value, imagePath, true);
    }

    #endregion

    protected override void UpdateCharts()
    {
        // Update Header (yAxis parameters)
        YAxisLabel = $"{LocalizationService.Instance["Humidity"]} (%)";

        BuildHourlyGraph();
        BuildDailyGraph();
    }

    #region Tiles

    protected override void UpdateTiles()
    {
        if (_hourlyForecast == null || _hourlyForecast.Length == 0)
            return;

        DateTime now = TimeService.Instance.LocationNow;
        DateTime todayDate = now.Date;

        // Points with a null DateObject never match today's date and are left out here, as the
        // chart methods filter those points out too.
        HourlyForecastPoint[] todayHourly = _hourlyForecast
            .Where(x => x.DateObject?.Date == todayDate)
            .ToArray();

        double?[] todayRh = todayHourly.Select(b => b.RelativeHumidity).ToArray();

        // Matches by date and hour only; when no point exists for the current hour, every tile
        // keeps its previous value.
        HourlyForecastPoint? current = todayHourly
            .FirstOrDefault(x => x.DateObject?.Date == todayDate && x.DateObject?.Hour == now.Hour);

        if (current == null)
            return;

        // ---------- CURRENT ----------
        string currentImage = string.Format(WeatherImageBaseUri, "08_wet_color");
        double? currentRh = current.RelativeHumidity;
        string currentDisplay = currentRh is not null ? $"{currentRh:n0}%" : "-";

        CurrentHumidityTile = CreateTile(
            LocalizationService.Instance["NowHeader"],
            currentDisplay, currentImage);

        // ---------- HIGH ----------
        double highRh = todayRh.Max() ?? 0;
        // Max over nullable doubles skips nulls and gives null only when all are null, which ??
        // turns into 0; readings 62, null and 88 give "88%".
        string highDisplay = $"{highRh:n0}%";

        HighHumidityTile = CreateTile(
            LocalizationService.Instance["HighHeader"],
            highDisplay, currentImage);

        // ---------- LOW ----------
        double lowRh = todayRh.Min() ?? 0;
        // Min skips nulls the same way, so readings 62, null and 88 give "62%", not 0.
        string lowDisplay = $"{lowRh:n0}%";

        LowHumidityTile = CreateTile(
            LocalizationService.Instance["LowHeader"],
            lowDisplay, currentImage);

        // ---------- SMSI ----------
        string rootImage = string.Format(RootImageBaseUri, "soil-moisture");
        string smsiString = ForecastHelper.GetSMSI(current);

        SmsiTile = CreateTile(
            LocalizationService.Instance["RatingHeader"],
            smsiString, rootImage);
    }

    #endregion

    #region Graph - Hourly

    protected override void BuildHourlyGraph()
    {
        // Math.Pow(10, 2) is 100; it goes to SetGraphProperties with the largest value.
        double multiplier = Math.Pow(10, 2);

        if (_hourlyForecast == null || _hourlyForecast.Length == 0)
            return;

        DateTime now = TimeService.Instance.LocationNow;

        // Values & Segment sizes
        DateTime todayDate = now.Date;
        DateTime startTime = todayDate.AddHours(-6); // start from previous 6h

        // Points before startTime are skipped and at most 37 are kept. With one point per hour,
        // that runs from 18:00 yesterday to 06:00 tomorrow. A null humidity stays null in its
        // point.
        HourlyValues = _hourlyForecast
            .Where(x => x.DateObject != null && x.DateObject.Value >= startTime)
            .Take(ForecastHours + 1) // +1 to fill the curve
            .Select(x => new DateTimePoint(x.DateObject!.Value, x.RelativeHumidity))
            .ToArray();

        // A series that is empty or all zero hides the chart. A null RelativeHumidity counts as
        // no data, so a series of only nulls or zeros also hides it.
        if (HourlyValues.Length == 0 ||
            HourlyValues.All(x => x.Value is null or 0))
        {
            ShowHourlyGraph = false;
            return;
        }

        ShowHourlyGraph = true;

        // Calculate Y axis limits
        double maxValue = HourlyValues.Where(x => x.Value.HasValue).Max(y => y.Value!.Value);

        // The check above guarantees at least one non-null value, so the Max over filtered points
        // has input and cannot throw.
        SetGraphProperties(
            HourlyValues.Length,
            HourlySegmentWidth,
            multiplier,
            maxValue,
            out double hourlyGraphWidth,
            out int hourlySeparatorCount,
            out _,
            out double hourlyStep);

        HourlyGraphWidth = hourlyGraphWidth;
        HourlyHorizontalSeparatorCount = hourlySeparatorCount;
        HourlyStep = hourlyStep;

        // Update Sections
        var currentHour = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);

        // currentHour is the current time truncated to the hour. The highlighted point is today's
        // point at that hour, or null when the window holds none.
        DateTimePoint? pointToHighlight =
            HourlyValues.FirstOrDefault(x => x.DateTime.Date == now.Date && x.DateTime.Hour == now.Hour);

        // Half an hour in ticks, passed to SetSections with the current hour; the daily chart
        // passes 12.5 hours instead.
        long offset = TimeSpan.FromMinutes(30).Ticks;

        SetSections(HourlySections, pointToHighlight, currentHour, HourlyMaxLimit, offset);
        // A smoothness of 0.5 curves the hourly line, while the daily lines use 0 and are drawn
        // straight.
        HourlySeries = [BuildLine(HourlyValues, "Humidity:", "#3F75FF", 0.5, HourlyToolTipLabelFormatter)];
        HourlyYAxes = BuildYAxes(HourlyMaxLimit, 10, -10);
    }

    #endregion

    #region Graph - Daily

    protected override void BuildDailyGraph()
    {
        double multiplier = Math.Pow(10, 2);

        if (_hourlyForecast == null || _hourlyForecast.Length == 0)
            return;

        // Values & Segment sizes
        DateTime now = TimeService.Instance.LocationNow;
        DateTime todayDate = now.Date;

        var dailyMaxValues = new List<DateTimePoint>();
        var dailyMinValues = new List<DateTimePoint>();

        // Grouping by the date part gives one group per calendar date, in the order dates first
        // appear. Each group holds at least one point, so Max and Min always have input.
        foreach (IGrouping<DateTime, HourlyForecastPoint> group in _hourlyForecast
                     .Where(x => x.DateObject != null)
                     .GroupBy(y => y.DateObject!.Value.Date))
        {
            DateTime date = group.Key;

            // GetValueOrDefault maps null to 0, so a day whose hours are all null gets 0 for both
            // its maximum and its minimum.
            dailyMaxValues.Add(new DateTimePoint(date,
                group.Max(x => x.RelativeHumidity.GetValueOrDefault())));
            dailyMinValues.Add(new DateTimePoint(date,
                group.Min(x => x.RelativeHumidity.GetValueOrDefault())));
        }

        DailyMaxValues = dailyMaxValues.ToArray();
        DailyMinValues = dailyMinValues.ToArray();

        // Values built here are never null, so the chart is hidden only when every daily maximum
        // is 0, for example when every reading is null.
        if (DailyMaxValues.Length == 0 ||
            DailyMaxValues.All(x => x.Value == 0))
        {
            ShowDailyGraph = false;
            return;
        }

        ShowDailyGraph = true;

        // Calculate Y axis limits
        double maxValue = Math.Max(
            DailyMaxValues.Where(x => x.Value.HasValue).Max(y => y.Value!.Value),
            DailyMinValues.Where(x => x.Value.HasValue).Min(y => y.Value!.Value));

        // maxValue is the larger of the highest maximum and the lowest minimum. A day's minimum
        // never exceeds its maximum, so this equals the highest maximum: maxima 95 and 88 with
        // minima 40 and 35 give 95.
        SetGraphProperties(
            DailyMaxValues.Length,
            DailySegmentWidth,
            multiplier,
            maxValue,
            out double dailyGraphWidth,
            out int dailySeparatorCount,
            out _,
            out double dailyStep);

        DailyGraphWidth = dailyGraphWidth;
        DailyHorizontalSeparatorCount = dailySeparatorCount;
        DailyStep = dailyStep;

        // Update Sections
        DateTimePoint? pointToHighlight =
            DailyMaxValues.FirstOrDefault(x => x.DateTime.Date == todayDate);

        // 12.5 hours in ticks, passed to SetSections with today's midnight and today's maximum
        // point.
        long offset = TimeSpan.FromHours(12.5).Ticks;

        SetSections(DailySections, pointToHighlight, todayDate, DailyMaxLimit, offset);
        // Both lines share the daily tooltip formatter and differ only in name and colour.
        DailySeries =
        [
            BuildLine(DailyMaxValues, "Daily Max:", "#049D3C", 0, DailyToolTipLabelFormatter),
            BuildLine(DailyMinValues, "Daily Min:", "#46C771", 0, DailyToolTipLabelFormatter)
        ];
        DailyYAxes = BuildYAxes(DailyMaxLimit, 10, -10);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// color must be a hex string that SKColor.Parse accepts. The fill uses the same colour at
    /// alpha 0x4D of 255, about 30%. Lines are 4 thick and point outlines 3.
    /// </summary>
    private static LineSeries<DateTimePoint> BuildLine(DateTimePoint[] values, string name, string color, double smoothness,
        Func<ChartPoint, string> toolTip)
    {
        var skColor = SKColor.Parse(color);
        return new LineSeries<DateTimePoint>
        {
            Name = name, Values = values, LineSmoothness = smoothness, GeometrySize = 8,
            Fill = new SolidColorPaint(skColor.WithAlpha(0x4D)), Stroke = new SolidColorPaint(skColor) { StrokeThickness = 4 },
            GeometryStroke = new SolidColorPaint(skColor) { StrokeThickness = 3 }, XToolTipLabelFormatter = point => toolTip(point)
        };
    }

    /// <summary>
    /// n0 rounds to a whole number with the current culture's group separators; 86.6 becomes "87%".
    /// </summary>
    private static string FormatValueLabelerY(double value)
    {
        return $"{value:n0}%";
    }

    #endregion
}
