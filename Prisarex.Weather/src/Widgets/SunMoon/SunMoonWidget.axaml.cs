/*
 * Hosts sun and moon charts: four Avalonia color properties are converted to SkiaSharp colors,
 * cached in fields and pushed into the view model, which redraws both charts. On load, every
 * cached color is reread and the charts are applied. On a property change, a lookup in one of two
 * static maps updates only the matching cached color before the charts are reapplied. ApplyChart
 * rereads all four colors first if any cache is still SKColor.Empty.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Prisarex.Weather.Helpers;

namespace Prisarex.Weather.Widgets.SunMoon;

public partial class SunMoonWidget : UserControl
{
    private SKColor _sunFillColor;
    private SKColor _sunBackgroundColor;
    private SKColor _moonFillColor;
    private SKColor _moonBackgroundColor;

    public static readonly StyledProperty<Color> SunFillColorProperty =
        AvaloniaProperty.Register<SunMoonWidget, Color>(nameof(SunFillColor));

    public static readonly StyledProperty<Color> SunBackgroundColorProperty =
        AvaloniaProperty.Register<SunMoonWidget, Color>(nameof(SunBackgroundColor));

    public static readonly StyledProperty<Color> MoonFillColorProperty =
        AvaloniaProperty.Register<SunMoonWidget, Color>(nameof(MoonFillColor));

    public static readonly StyledProperty<Color> MoonBackgroundColorProperty =
        AvaloniaProperty.Register<SunMoonWidget, Color>(nameof(MoonBackgroundColor));

    /// <summary>
    /// Maps each sun color property to an action that refreshes only its own cached Skia copy;
    /// OnPropertyChanged uses the map as a lookup, so other properties trigger no chart work.
    /// </summary>
    private static readonly Dictionary<AvaloniaProperty, Action<SunMoonWidget>> SunPropertyMap = new()
    {
        [SunFillColorProperty] = w => w._sunFillColor = w.SunFillColor.ToSkia(),
        [SunBackgroundColorProperty] = w => w._sunBackgroundColor = w.SunBackgroundColor.ToSkia()
    };

    private static readonly Dictionary<AvaloniaProperty, Action<SunMoonWidget>> MoonPropertyMap = new()
    {
        [MoonFillColorProperty] = w => w._moonFillColor = w.MoonFillColor.ToSkia(),
        [MoonBackgroundColorProperty] = w => w._moonBackgroundColor = w.MoonBackgroundColor.ToSkia()
    };

    /// <summary>
    /// Created in the constructor before InitializeComponent, so it already exists when any
    /// property change reaches ApplyChart.
    /// </summary>
    public SunMoonWidgetViewModel ViewModel { get; private init; }

    public Color SunFillColor
    {
        get => GetValue(SunFillColorProperty);
        set => SetValue(SunFillColorProperty, value);
    }

    public Color SunBackgroundColor
    {
        get => GetValue(SunBackgroundColorProperty);
        set => SetValue(SunBackgroundColorProperty, value);
    }

    public Color MoonFillColor
    {
        get => GetValue(MoonFillColorProperty);
        set => SetValue(MoonFillColorProperty, value);
    }

    public Color MoonBackgroundColor
    {
        get => GetValue(MoonBackgroundColorProperty);
        set => SetValue(MoonBackgroundColorProperty, value);
    }

    public SunMoonWidget()
    {
        ViewModel = new SunMoonWidgetViewModel();

        InitializeComponent();
    }

    void RefreshColors()
    {
        _sunFillColor = SunFillColor.ToSkia();
        _sunBackgroundColor = SunBackgroundColor.ToSkia();

        _moonFillColor = MoonFillColor.ToSkia();
        _moonBackgroundColor = MoonBackgroundColor.ToSkia();
    }

    void ApplyChart()
    {
        // A cached color still equal to SKColor.Empty marks an incomplete cache, such as a change
        // arriving before OnLoaded has run; then all four colors are reread from the styled
        // properties.
        bool colorsEmpty = new[] { _sunFillColor, _sunBackgroundColor, _moonFillColor, _moonBackgroundColor }.Any(c => c == SKColor.Empty);

        if (colorsEmpty)
            RefreshColors();

        // Each pair of colors is assigned before its Update call, so each chart is rebuilt with
        // the current colors.
        ViewModel.SunFillColor = _sunFillColor;
        ViewModel.SunBackgroundColor = _sunBackgroundColor;

        ViewModel.UpdateSunChart();

        ViewModel.MoonFillColor = _moonFillColor;
        ViewModel.MoonBackgroundColor = _moonBackgroundColor;

        ViewModel.UpdateMoonChart();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        RefreshColors();
        ApplyChart();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // No property appears in both maps, so at most one branch runs per change, and that branch
        // reapplies both charts.
        if (SunPropertyMap.TryGetValue(change.Property, out var sunAction)) { sunAction(this); ApplyChart(); }
        if (MoonPropertyMap.TryGetValue(change.Property, out var moonAction)) { moonAction(this); ApplyChart(); }
    }
}
