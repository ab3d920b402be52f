using Prisarex.Weather.Controls;

namespace Prisarex.Weather.Views;

public partial class PollenView : AsyncUserControl
{
    public PollenView() => InitializeComponent();
}
