using Prisarex.Weather.Controls;

namespace Prisarex.Weather.Views;

public class WeatherAlertsView : AsyncUserControl {

    public WeatherAlertsView() { InitializeComponent(); }

    /// <summary>
    /// Passing false skips loading the XAML, leaving the view without content.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true) {
        if (loadXaml) { Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this); }
    }

}
