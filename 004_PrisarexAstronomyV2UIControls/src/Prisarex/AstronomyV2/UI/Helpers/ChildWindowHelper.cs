using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace Prisarex.AstronomyV2.UI.Helpers
{
    public static class ChildWindowHelper
    {
        public static void OpenChildWindow(ChildWindow childWindow, Panel parent)
        {
            SetSustainedChildWindow(childWindow, parent);

            childWindow.Closed += (param0, param1) => parent.Children.Remove(childWindow);
            childWindow.Show();
        }

        public static void SetSustainedChildWindow(ChildWindow childWindow, Panel parent)
        {
            childWindow.WindowStartupLocation = WindowStartupLocation.Center;

            parent.Children.Add(childWindow);
            Panel.SetZIndex(childWindow, 1);
        }
    }
}
