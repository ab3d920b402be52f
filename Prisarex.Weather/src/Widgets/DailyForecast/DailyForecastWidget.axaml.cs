using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Prisarex.Weather.Widgets.DailyForecast
{
    /// <summary>
    /// AXAML code-behind for <see cref="DailyForecastWidget"/>.
    /// </summary>
    public partial class DailyForecastWidget : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DailyForecastWidget"/> class.
        /// </summary>
        public DailyForecastWidget()
        {
            // The view-model must exist before InitializeComponent, because the AXAML binds its
            // root DataContext to #Instance.ViewModel and the property has no change notification.
            this.ViewModel = new DailyForecastWidgetViewModel();
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the view-model associated with the forecast widget.
        /// </summary>
        public DailyForecastWidgetViewModel ViewModel { get; }

        /// <summary>
        /// Scrolls to the today item if the viewbox has a measured size.
        /// </summary>
        private void ScrollToCurrent()
        {
            // Before the first layout pass DesiredSize is zero, so the scroll would be computed
            // against no width; the SizeChanged handler retries once the viewbox is measured.
            if (!(this.Viewbox.DesiredSize.Width > 0))
                return;

            this.ViewModel?.ScrollToCurrent(this.Viewbox.DesiredSize.Width);
        }

        /// <inheritdoc />
        protected override void OnLoaded(RoutedEventArgs e)
        {
            // Loaded can arrive after the viewbox was sized, so scrolling here covers the case
            // where SizeChanged fired too early.
            base.OnLoaded(e);
            this.ScrollToCurrent();
        }

        /// <summary>
        /// Scrolls to the today item whenever the viewbox size changes.
        /// </summary>
        private void Viewbox_OnSizeChanged(object sender, SizeChangedEventArgs e)
            => this.ScrollToCurrent();
    }
}
