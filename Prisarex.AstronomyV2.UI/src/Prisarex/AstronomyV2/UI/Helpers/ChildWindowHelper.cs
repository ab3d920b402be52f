/*
 * Hosts an Xceed child window inside a panel, centered and above its siblings, and removes it from
 * the panel when it closes.
 */
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace Prisarex.AstronomyV2.UI.Helpers
{
    public static class ChildWindowHelper
    {
        public static void OpenChildWindow(ChildWindow childWindow, Panel parent)
        {
            SetSustainedChildWindow(childWindow, parent);

            // Closing removes the window from the panel; SetSustainedChildWindow alone leaves it
            // in Children.
            childWindow.Closed += (param0, param1) => parent.Children.Remove(childWindow);
            childWindow.Show();
        }

        public static void SetSustainedChildWindow(ChildWindow childWindow, Panel parent)
        {
            childWindow.WindowStartupLocation = WindowStartupLocation.Center;

            parent.Children.Add(childWindow);
            // Over the whole of a parent grid (the main window's has a ribbon row and a body row).
            if (parent is Grid grid)
            {
                // A grid with no row definitions still gets a span of 1, and a two-row grid gets a
                // span of 2.
                Grid.SetRowSpan(childWindow, System.Math.Max(1, grid.RowDefinitions.Count));
                Grid.SetColumnSpan(childWindow, System.Math.Max(1, grid.ColumnDefinitions.Count));
            }
            Panel.SetZIndex(childWindow, 1);
        }
    }
}
