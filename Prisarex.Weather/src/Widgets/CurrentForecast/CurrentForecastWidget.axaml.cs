/*
 * Holds an IsDataAvailable flag on a user control and copies each change of it to a view model
 * that the constructor creates before loading the markup.
 */
using Avalonia;
using Avalonia.Controls;
using Prisarex.Weather.Helpers;

namespace Prisarex.Weather.Widgets.CurrentForecast;

public partial class CurrentForecastWidget : UserControl
{
    public static readonly DirectProperty<CurrentForecastWidget, bool> IsDataAvailableProperty =
        PropertyExtensions.RegisterDirectProperty<CurrentForecastWidget, bool>(nameof(IsDataAvailable));
    
    private bool _isDataAvailable;

    public bool IsDataAvailable
    {
        get => _isDataAvailable;
        set
        {
            // SetAndRaise returns false when the value is unchanged, so the view model is only
            // written on real changes.
            if (!SetAndRaise(IsDataAvailableProperty, ref _isDataAvailable, value))
                return;
            
            ViewModel?.IsDataAvailable = value;
        }
    }
    
    public CurrentForecastWidgetViewModel ViewModel { get; private init; }

    public CurrentForecastWidget()
    {
        // Created before InitializeComponent so that a value set while the markup loads can still
        // reach the view model.
        ViewModel = new CurrentForecastWidgetViewModel();
        InitializeComponent();
    }
}
