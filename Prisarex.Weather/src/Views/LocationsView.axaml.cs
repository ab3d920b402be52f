/*
 * Avalonia user control whose constructor only builds its XAML-declared content through
 * InitializeComponent.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Platform;

namespace Prisarex.Weather.Views;

public partial class LocationsView : UserControl
{
    public LocationsView()
        => InitializeComponent();
}
