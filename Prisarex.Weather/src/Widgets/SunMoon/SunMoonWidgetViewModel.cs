/*
 * Drives a sun/moon dial widget. It reads the sun-moon data point from one store and the time
 * format from another, turns the rise and set strings into offsets from today's midnight, and then
 * into gauge ranges and display text. The constructor takes a first snapshot, subscribes to both
 * stores and runs Update. Update chains the steps so that each one reads fields set by the step
 * before it. A body's chart series are built only after the view has assigned both of that body's
 * colors, and setting a color does not by itself rebuild any series.
 */
using System;
using System.Collections.Generic;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Extensions;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.SunMoon;
using Prisarex.Weather.Stores;
using WeatherApplicationHelper = Prisarex.Weather.Helpers.ApplicationHelper;

namespace Prisarex.Weather.Widgets.SunMoon;

public class SunMoonWidgetViewModel : ModelBase
{
    private readonly WeatherDataStore _weatherDataStore;
    private readonly PreferencesStore _preferencesStore;

    private SunMoonPoint? _sunMoonPoint;
    private TimeFormatUnits? _timeUnit;
    /// <summary>
    /// Offsets from the start of today. They stay null, or keep their previous value, when the
    /// matching string fails to parse.
    /// </summary>
    private TimeSpan? _sunStart;
    private TimeSpan? _sunEnd;
    private TimeSpan? _moonStart;
    private TimeSpan? _moonEnd;

    /// <summary>
    /// Minutes per day, used to turn a minute offset into a fraction of the full dial.
    /// </summary>
    private const int TotalDayMinutes = 1440;
    private const string NoDataDisplayText = "No Data";

    private IEnumerable<ISeries> sunSeries = [];
    public IEnumerable<ISeries> SunSeries
    {
        get => sunSeries;
        private set => NotifyOfChange(value, ref sunSeries);
    }

    private IEnumerable<ISeries> moonSeries = [];
    public IEnumerable<ISeries> MoonSeries
    {
        get => moonSeries;
        private set => NotifyOfChange(value, ref moonSeries);
    }

    private SKColor sunFillColor;
    public SKColor SunFillColor
    {
        get => sunFillColor;
        set => NotifyOfChange(value, ref sunFillColor);
    }

    private SKColor sunBackgroundColor;
    public SKColor SunBackgroundColor
    {
        get => sunBackgroundColor;
        set => NotifyOfChange(value, ref sunBackgroundColor);
    }

    private SKColor moonFillColor;
    public SKColor MoonFillColor
    {
        get => moonFillColor;
        set => NotifyOfChange(value, ref moonFillColor);
    }

    private SKColor moonBackgroundColor;
    public SKColor MoonBackgroundColor
    {
        get => moonBackgroundColor;
        set => NotifyOfChange(value, ref moonBackgroundColor);
    }

    private string sixMorning;
    public string SixMorning
    {
        get => sixMorning;
        set => NotifyOfChange(value, ref sixMorning);
    }

    private string sixAfternoon;
    public string SixAfternoon
    {
        get => sixAfternoon;
        set => NotifyOfChange(value, ref sixAfternoon);
    }

    private string twelveMidday;
    public string TwelveMidday
    {
        get => twelveMidday;
        set => NotifyOfChange(value, ref twelveMidday);
    }

    private string twelveMidnight;
    public string TwelveMidnight
    {
        get => twelveMidnight;
        set => NotifyOfChange(value, ref twelveMidnight);
    }

    private string sunRaiseText;
    public string SunRaiseText
    {
        get => sunRaiseText;
        set => NotifyOfChange(value, ref sunRaiseText);
    }

    private string sunSetText;
    public string SunSetText
    {
        get => sunSetText;
        set => NotifyOfChange(value, ref sunSetText);
    }

    private string dayLengthText;
    public string DayLengthText
    {
        get => dayLengthText;
        set => NotifyOfChange(value, ref dayLengthText);
    }

    /// <summary>
    /// From is the arc's start angle in degrees and To is its length as a percent of a day; only To
    /// reaches the gauge.
    /// </summary>
    private DoubleRange drawnSunRange;
    public DoubleRange DrawnSunRange
    {
        get => drawnSunRange;
        private set => NotifyOfChange(value, ref drawnSunRange);
    }

    private DoubleRange drawnMoonRange;
    public DoubleRange DrawnMoonRange
    {
        get => drawnMoonRange;
        private set => NotifyOfChange(value, ref drawnMoonRange);
    }

    private bool hasData;
    public bool IsDataAvailable
    {
        get => hasData;
        set => NotifyOfChange(value, ref hasData);
    }

    public SunMoonWidgetViewModel()
    {
        _weatherDataStore = WeatherApplicationHelper.GetService<WeatherDataStore>();
        _preferencesStore = WeatherApplicationHelper.GetService<PreferencesStore>();
        _sunMoonPoint = _weatherDataStore.SunMoonPoint;
        _timeUnit = _preferencesStore.SelectedTimeFormatUnit;
        IsDataAvailable = _weatherDataStore.IsSunMoonPointValid;
        // Starting at a zero range keeps the chart methods' null checks satisfied before any data
        // arrives.
        DrawnSunRange = new DoubleRange(0, 0);
        DrawnMoonRange = new DoubleRange(0, 0);
        SetSubscriptions();
        Update();
    }

    private void Update()
    {
        // Without a data point, the fields, text and series keep whatever they already hold.
        if (_sunMoonPoint is null) return;

        // Order matters: the text and range steps read the offsets filled here, and each chart
        // step draws the range its value step just stored.
        UpdateData();
        UpdateSunriseSunsetTimes();
        UpdateSunValue();
        UpdateSunChart();
        UpdateMoonValue();
        UpdateMoonChart();
    }

    /// <summary>
    /// Only refreshes the offsets; text and charts change only when the later steps run.
    /// </summary>
    public void UpdateData()
    {
        if (_sunMoonPoint is null) return;

        // Subtracting today's midnight yields a time of day, e.g. a sunrise parsed as 06:30 today
        // gives 06:30, or 390 minutes.
        DateTime today = DateTime.Today;

        if (DateTime.TryParse(_sunMoonPoint.Sunrise, out DateTime sunrise))
            _sunStart = sunrise - today;

        if (DateTime.TryParse(_sunMoonPoint.Sunset, out DateTime sunset))
            _sunEnd = sunset - today;

        if (DateTime.TryParse(_sunMoonPoint.Moonrise, out DateTime moonrise))
        {
            _moonStart = moonrise - today;
        }
        else
        {
            // Without a moonrise, the moon starts at midnight of the sunset's date; if sunset also
            // failed to parse, sunset is DateTime.MinValue, so the offset is large and negative.
            DateTime midnight = new DateTime(sunset.Year, sunset.Month, sunset.Day, 0, 0, 0, sunset.Kind);
            _moonStart = midnight - today;
        }

        // Receives the parsed moonrise, or default DateTime when parsing failed, together with the
        // raw moonset string.
        _moonEnd = SunMoonHelper.GetMoonEnd(moonrise, _sunMoonPoint.Moonset);
    }

    public void UpdateSunriseSunsetTimes()
    {
        // Any unit other than TwelveHour, null included, produces 24-hour labels.
        SixMorning = _timeUnit == TimeFormatUnits.TwelveHour ? "6 AM" : "6";
        SixAfternoon = _timeUnit == TimeFormatUnits.TwelveHour ? "6 PM" : "18";
        TwelveMidday = _timeUnit == TimeFormatUnits.TwelveHour ? "12 PM" : "12";
        TwelveMidnight = _timeUnit == TimeFormatUnits.TwelveHour ? "12 AM" : "00";
        SunRaiseText = SunMoonHelper.FormatTime(_sunStart, _timeUnit);
        SunSetText = SunMoonHelper.FormatTime(_sunEnd, _timeUnit);
    }

    /// <summary>
    /// Returns null if either end is missing. Example: 06:00 to 18:00 gives From = 90 + (360 /
    /// 1440) * 360 = 180 and To = (720 / 1440) * 100 = 50, half the dial. An end earlier than the
    /// start gives a negative length.
    /// </summary>
    private static DoubleRange? GetRange(TimeSpan? from, TimeSpan? to)
    {
        if (!from.HasValue || !to.HasValue)
            return null;

        return new DoubleRange(
            90 + (from.Value.TotalMinutes / TotalDayMinutes) * 360,
            ((to.Value.TotalMinutes - from.Value.TotalMinutes) / TotalDayMinutes) * 100);
    }

    private void SetSubscriptions()
    {
        // A format change refreshes only the labels and rise/set text, while a new data point
        // reruns the whole Update chain.
        _preferencesStore.Subscribe(x => x.SelectedTimeFormatUnit, value =>
        {
            _timeUnit = value;
            UpdateSunriseSunsetTimes();
        }, null);

        _weatherDataStore.Subscribe(x => x.SunMoonPoint, value =>
        {
            _sunMoonPoint = value;
            Update();
        }, null);

        // The validity flag goes straight to IsDataAvailable, independent of whether ranges could
        // be computed.
        _weatherDataStore.Subscribe(x => x.IsSunMoonPointValid, value => IsDataAvailable = value, null);
    }

    public void UpdateSunChart()
    {
        // Default SKColor is transparent black with all channels zero, so a chart waits until the
        // view has set both colors.
        if (DrawnSunRange is null ||
            SunFillColor == default ||
            SunBackgroundColor == default) return;

        // The first gauge item is the filled arc sized by the range's To percentage; the second is
        // the background track. Labels are hidden by zero size, and the fill item also gets a
        // transparent paint.
        SunSeries = GaugeGenerator.BuildSolidGauge(
            new GaugeItem(DrawnSunRange.To, series =>
            {
                series.Fill = new SolidColorPaint(SunFillColor);
                series.DataLabelsSize = 0;
                series.DataLabelsPaint = new SolidColorPaint(SKColors.Transparent);
                series.InnerRadius = 20;
                series.MaxRadialColumnWidth = 5;
            }),
            new GaugeItem(GaugeItem.Background, series =>
            {
                series.Fill = new SolidColorPaint(SunBackgroundColor);
                series.DataLabelsSize = 0;
                series.InnerRadius = 20;
                series.MaxRadialColumnWidth = 5;
            }));
    }

    public void UpdateMoonChart()
    {
        // Same gating as the sun chart, using the moon range and colors.
        if (DrawnMoonRange is null ||
            MoonFillColor == default ||
            MoonBackgroundColor == default) return;

        MoonSeries = GaugeGenerator.BuildSolidGauge(
            new GaugeItem(DrawnMoonRange.To, series =>
            {
                series.Fill = new SolidColorPaint(MoonFillColor);
                series.DataLabelsSize = 0;
                series.DataLabelsPaint = new SolidColorPaint(SKColors.Transparent);
                series.InnerRadius = 20;
                series.MaxRadialColumnWidth = 5;
            }),
            new GaugeItem(GaugeItem.Background, series =>
            {
                series.Fill = new SolidColorPaint(MoonBackgroundColor);
                series.DataLabelsSize = 0;
                series.InnerRadius = 20;
                series.MaxRadialColumnWidth = 5;
            }));
    }

    internal void UpdateSunValue()
    {
        // Both offsets must exist, and the point is needed for its DayLength string.
        if (!_sunStart.HasValue || !_sunEnd.HasValue || _sunMoonPoint is null)
            return;

        DoubleRange? range = GetRange(_sunStart, _sunEnd);
        if (range is null)
        {
            DayLengthText = NoDataDisplayText;
            return;
        }

        // When the new range equals the drawn one, the day-length text is also left unchanged.
        if (DrawnSunRange is not null && DrawnSunRange == range)
            return;

        // DayLength is split on colons, e.g. "12:34:00" becomes "12h, 34m"; a string with no colon
        // makes parts[1] throw IndexOutOfRangeException.
        string[] parts = _sunMoonPoint.DayLength.Split(':');
        DayLengthText = parts[0] + "h, " + parts[1] + "m";

        // Raising the change here lets the following UpdateSunChart call in Update draw the new
        // arc.
        DrawnSunRange = range;
    }

    internal void UpdateMoonValue()
    {
        // The moon has no text of its own; only its drawn range is updated.
        if (!_moonStart.HasValue || !_moonEnd.HasValue)
            return;

        DoubleRange? range = GetRange(_moonStart, _moonEnd);
        if (range is null || (DrawnMoonRange is not null && DrawnMoonRange == range))
            return;

        DrawnMoonRange = range;
    }
}
