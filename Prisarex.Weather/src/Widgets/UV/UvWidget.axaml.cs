using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;

namespace Prisarex.Weather.Widgets.UV;

/// <summary>
/// UV Index widget showing the current level on a range indicator, with the previous and next hour.
/// </summary>
public partial class UvWidget : UserControl
{
    public UvWidgetViewModel ViewModel { get; }

    public UvWidget()
    {
        // Must be set before InitializeComponent; the XAML binds to #Instance.ViewModel, which
        // raises no change notification.
        ViewModel = new UvWidgetViewModel();
        InitializeComponent();
    }

    private void InfoButton_Click(object? sender, RoutedEventArgs e)
    {
        FlyoutBase.ShowAttachedFlyout((Control)sender!);
    }
}
