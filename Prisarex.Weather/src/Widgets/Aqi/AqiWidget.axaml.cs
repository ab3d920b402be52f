/*
 * Avalonia control code-behind: creates its view model before loading markup, and shows a clicked
 * control's attached flyout.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Prisarex.Weather.Models;

namespace Prisarex.Weather.Widgets.Aqi;

public partial class AqiWidget : UserControl
{
	public AqiWidget()
	{
		ViewModel = new AqiWidgetViewModel();
		InitializeComponent();
	}

	public AqiWidgetViewModel ViewModel { get; }

	/// <summary>
	/// The sender must be a Control, or the cast throws.
	/// </summary>
	private void InfoButton_Click(object sender, RoutedEventArgs e)
		=> FlyoutBase.ShowAttachedFlyout((Control)sender);
}
