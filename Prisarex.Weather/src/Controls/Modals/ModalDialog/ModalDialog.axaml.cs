using Avalonia.Controls;

namespace Prisarex.Weather.Controls.Modals.ModalDialog;

public partial class ModalDialog : UserControl
{
    public ModalDialog() => InitializeComponent();
}
