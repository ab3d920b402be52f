using Prisarex.Weather.Controls;

namespace Prisarex.Weather.Views;

public partial class WhatsNewView : AsyncUserControl
{
    public WhatsNewView() => InitializeComponent();
}
