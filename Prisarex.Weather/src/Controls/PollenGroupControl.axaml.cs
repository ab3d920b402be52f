/*
 * Avalonia user control that exposes a pollen type group view model as a direct property, so
 * bindings can set it.
 */
using Avalonia;
using Avalonia.Controls;

using Prisarex.Weather.ViewModels;
using Prisarex.Weather.Helpers;

namespace Prisarex.Weather.Controls;

public partial class PollenGroupControl : UserControl
{
	public static readonly DirectProperty<PollenGroupControl, PollenTypeGroupViewModel> PollenTypeGroupProperty = PropertyExtensions.RegisterDirectProperty<PollenGroupControl, PollenTypeGroupViewModel>(nameof(PollenTypeGroup));

	/// <summary>
	/// SetAndRaise writes the compiler-backed field and raises the property-change notification
	/// that bindings observe.
	/// </summary>
	public PollenTypeGroupViewModel PollenTypeGroup { get => field; set => SetAndRaise(PollenTypeGroupProperty, ref field, value); }
    public PollenGroupControl()
    {
        InitializeComponent();
    }
}
