using System.Windows;
using System.Windows.Controls;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.Progress
{
    /// <summary>
    /// A running progress bar that a view shows while a long first load is under way.
    /// </summary>
    public class ProgressIndicator : ProgressBar
    {
        public ProgressIndicator()
        {
            IsIndeterminate = true;
            Visibility = Visibility.Collapsed;
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
