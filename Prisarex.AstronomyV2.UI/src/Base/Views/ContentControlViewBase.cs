using System;
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Base.Views
{
    /// <summary>
    /// Base of every tab's view. BuildUI starts the view model; the view relays the model's first
    /// load, updates and a request to end the connection to its host (TabViewDispatcher or a
    /// properties window).
    /// </summary>
    public class ContentControlViewBase : UserControl
    {
        public ITabContentControlViewModel ViewModel { get; set; }

        public event EventHandler BuildCompleted;
        public event EventHandler Updated;
        public event EventHandler EndRemoteConnection;

        public void BuildUI(long refreshInterval)
        {
            ViewModel?.Start(refreshInterval);
        }

        /// <summary>
        /// Stops the view model's refresh when the host lets go of this view.
        /// </summary>
        public void Close()
        {
            ViewModel?.Stop();
        }

        protected void OnBuildCompleted(EventArgs e) => BuildCompleted?.Invoke(this, e);
        protected void OnUpdated(EventArgs e) => Updated?.Invoke(this, e);
        protected void OnEndRemoteConnection(EventArgs e) => EndRemoteConnection?.Invoke(this, e);
    }
}
