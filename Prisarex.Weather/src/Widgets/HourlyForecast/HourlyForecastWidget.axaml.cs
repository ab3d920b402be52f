using Avalonia;
using Avalonia.Controls;
using Microsoft.Extensions.DependencyInjection;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Widgets.HourlyForecast.ViewModel;

namespace Prisarex.Weather.Widgets.HourlyForecast;

public partial class HourlyForecastWidget : UserControl
{
    public static readonly DirectProperty<HourlyForecastWidget, bool> IsDataAvailableProperty
        = PropertyExtensions.RegisterDirectProperty<HourlyForecastWidget, bool>(nameof(IsDataAvailable));

    private bool _isDataAvailable;

    /// <summary>
    ///  Gets or sets a value indicating whether data for the widget is available.
    /// </summary>
    public bool IsDataAvailable
    {
        get => _isDataAvailable;

        set
        {
            // SetAndRaise returns false when the value is unchanged, so the view model is only
            // updated on a real change.
            if (!SetAndRaise(IsDataAvailableProperty, ref _isDataAvailable, value)) return;
            ViewModel?.IsDataAvailable = value;
        }
    }

    /// <summary>
    ///  Gets the view model providing hourly forecast data and state.
    /// </summary>
    public HourlyForecastWidgetViewModel ViewModel { get; private init; }

    public HourlyForecastWidget()
    {
        // Created before InitializeComponent because the XAML binds its DataContext to ViewModel,
        // and this init-only property raises no change notification.
        ViewModel = new HourlyForecastWidgetViewModel();
        InitializeComponent();
    }

    /// <summary>
    ///  Occurs when the Viewbox's size changes, triggering a scroll to the current time in the view model.
    /// </summary>
    private void Viewbox_OnSizeChanged(object sender, SizeChangedEventArgs e) =>
        ViewModel?.ScrollToCurrent(Viewbox.DesiredSize.Width);
}
