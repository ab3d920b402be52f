using System.Windows;
using System.Windows.Data;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Window
{
    /// <summary>
    /// Root of 004's own windows: centred on the main window, with its title and icon taken from
    /// the view model's WindowTitle and WindowIcon where it has them.
    /// </summary>
    public class CustomWindow : System.Windows.Window
    {
        public CustomWindow()
        {
            if (Application.Current != null && Application.Current.MainWindow != this)
            {
                Owner = Application.Current.MainWindow;
            }
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SetBinding(TitleProperty, new Binding("WindowTitle"));
            SetBinding(IconProperty, new Binding("WindowIcon"));
        }
    }
}
