using System.Windows.Controls;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Tabs.Views
{
    /// <summary>
    /// A tab of the TabViewDispatcher or of a properties window; its header is the tab's title.
    /// </summary>
    public class TabViewHeader : TabItem
    {
    }
}
