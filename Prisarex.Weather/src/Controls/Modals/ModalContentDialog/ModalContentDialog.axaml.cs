using Avalonia.Controls;

namespace Prisarex.Weather.Controls.Modals.ModalContentDialog;

public partial class ModalContentDialog : UserControl
{
    public ModalContentDialog() => InitializeComponent();
}
