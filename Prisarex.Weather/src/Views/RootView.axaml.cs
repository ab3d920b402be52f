using Avalonia.Controls;

namespace Prisarex.Weather.Views;

public partial class RootView : UserControl
{

    // ── constructor ────────────────────────────────────────────────────────
    public RootView() => InitializeComponent();
}
