using Prisarex.Weather.Controls;

namespace Prisarex.Weather.Views;

public partial class DashboardView : AsyncUserControl
{
    public DashboardView() => InitializeComponent();
}
