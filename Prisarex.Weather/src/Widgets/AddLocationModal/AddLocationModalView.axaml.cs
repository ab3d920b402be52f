/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace Prisarex.Weather.Widgets.AddLocationModal;

public partial class AddLocationModalView : UserControl
{
    public AddLocationModalView()
    {
        // Without this call, the control shows none of its markup content.
        InitializeComponent();
    }
}
