/*
 * Sets up a user control that creates its view model before loading its markup, and opens a
 * control's attached flyout when the info button is clicked.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Prisarex.Weather.Converters;

namespace Prisarex.Weather.Widgets.Pressure;

public partial class PressureWidget : UserControl
{
    public PressureWidgetViewModel ViewModel { get; private init; }

    public PressureWidget()
    {
        // Assigned before InitializeComponent, so the property is already set while the markup
        // loads.
        ViewModel = new PressureWidgetViewModel();
        
        InitializeComponent();
    }

    private void InfoButton_Click(object sender, RoutedEventArgs e)
    {
        // Shows the flyout attached to the clicked control itself.
        Avalonia.Controls.Primitives.FlyoutBase.ShowAttachedFlyout((Control) sender);
    }
}
