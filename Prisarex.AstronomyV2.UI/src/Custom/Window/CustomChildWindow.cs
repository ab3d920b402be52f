using Xceed.Wpf.Toolkit;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Window
{
    /// <summary>
    /// Root of the dialogs drawn inside the main window (about, EULA, registration, log, send
    /// message); ChildWindowHelper places and opens them.
    /// </summary>
    public class CustomChildWindow : ChildWindow
    {
    }
}
