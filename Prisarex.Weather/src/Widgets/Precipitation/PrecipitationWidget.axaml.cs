/*
 * Avalonia control that passes hourly forecast points and a distance unit to its view model
 * whenever either property changes to a new value. The constructor creates the view model before
 * the XAML is loaded. A new HourlyForecast sets a pending flag and goes through TestUpdate, while
 * a new DistanceUnit calls UpdateContent directly. UpdateContent hands both values to the view
 * model and clears the flag.
 */
using Avalonia;
using Avalonia.Controls;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation;
using Prisarex.Weather.Models.Implementation.WeatherForecast;

namespace Prisarex.Weather.Widgets.Precipitation;

public partial class PrecipitationWidget : UserControl
{
    public PrecipitationWidget()
    {
        // Assigned before InitializeComponent, so the view model already exists when the markup is
        // loaded.
        ViewModel = new PrecipitationWidgetViewModel();
        InitializeComponent();
    }
    
    // ReSharper disable once InconsistentNaming
    public static readonly StyledProperty<PrecipitationWidgetViewModel?> ViewModelProperty =
        AvaloniaProperty.Register<PrecipitationWidget, PrecipitationWidgetViewModel?>(nameof(ViewModel));

    public PrecipitationWidgetViewModel? ViewModel
    {
        get => GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public static readonly DirectProperty<PrecipitationWidget, HourlyForecastPoint[]?> HourlyForecastProperty =
        PropertyExtensions.RegisterDirectProperty<PrecipitationWidget, HourlyForecastPoint[]?>(nameof(HourlyForecast));

    private HourlyForecastPoint[]? _hourlyForecast;
    private bool _hourlyUpdated;

    public HourlyForecastPoint[]? HourlyForecast
    {
        get => _hourlyForecast;
        set
        {
            // SetAndRaise returns false when the value equals the current one, so assigning the
            // same array again does not refresh the view model.
            if(!SetAndRaise(HourlyForecastProperty, ref _hourlyForecast, value))
                return;

            _hourlyUpdated = true;
            TestUpdate();
        }
    }

    public static readonly DirectProperty<PrecipitationWidget, DistanceUnits?> DistanceUnitProperty =
        PropertyExtensions.RegisterDirectProperty<PrecipitationWidget, DistanceUnits?>(nameof(DistanceUnit));

    private DistanceUnits? _distanceUnit;

    public DistanceUnits? DistanceUnit
    {
        get => _distanceUnit;
        set
        {
            if (!SetAndRaise(DistanceUnitProperty, ref _distanceUnit, value))
                return;

            UpdateContent();
        }
    }

    private void ClearUpdateFlags()
    {
        _hourlyUpdated = false;
    }

    private void TestUpdate()
    {
        if (!_hourlyUpdated)
            return;

        UpdateContent();
    }

    private void UpdateContent()
    {
        // A null unit falls back to default(DistanceUnits).
        var distanceUnit = DistanceUnit.GetValueOrDefault();
        // HourlyForecast may still be null here and is passed as is. If ViewModel is null, nothing
        // is updated, but the flag is still cleared.
        ViewModel?.UpdateValues(HourlyForecast, distanceUnit);
        ClearUpdateFlags();
    }
}
