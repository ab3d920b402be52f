using Avalonia.Controls;
using Avalonia.Media;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Weather.Models;
using Prisarex.Weather.ViewModels;

namespace Prisarex.Weather.Views;

/// <summary>
/// The desktop window holding RootView. It applies the window style the preferences hold: with
/// transparency on, the chosen backdrop (acrylic or mica where the platform has it) shows through.
/// </summary>
public partial class MainWindowView : Window
{
    public MainWindowView() => InitializeComponent();

    protected override void OnDataContextChanged(EventArgs e)
    {
        base.OnDataContextChanged(e);
        if (DataContext is not RootViewModel { PreferencesStore: { } preferences })
            return;

        ApplyWindowStyle(preferences.IsTransparencyEnabled, preferences.SelectedWindowStyle);
        preferences.Subscribe(x => x.IsTransparencyEnabled,
            enabled => ApplyWindowStyle(enabled, preferences.SelectedWindowStyle));
        // Acrylic to Mica leaves the flag on, so the style itself is followed too.
        preferences.Subscribe(x => x.SelectedWindowStyle,
            style => ApplyWindowStyle(preferences.IsTransparencyEnabled, style));
    }

    private void ApplyWindowStyle(bool isTransparencyEnabled, WindowStyleMode style)
    {
        TransparencyLevelHint = !isTransparencyEnabled
            ? [WindowTransparencyLevel.None]
            : style == WindowStyleMode.Mica
                ? [WindowTransparencyLevel.Mica, WindowTransparencyLevel.AcrylicBlur, WindowTransparencyLevel.Blur]
                : [WindowTransparencyLevel.AcrylicBlur, WindowTransparencyLevel.Blur];
        Background = isTransparencyEnabled ? Brushes.Transparent : null;
    }
}
