/*
 * Avalonia user control whose constructor builds its layout from the paired XAML markup.
 */
using Avalonia.Controls;
namespace Prisarex.Weather.Views;

public partial class StatusBarView : UserControl
{
	public StatusBarView()
	{
		// Creates the child controls from XAML; they exist only after this call.
		InitializeComponent();
	}
}
