namespace Prisarex.AstronomyV2.UI.Controls.Main.Views
{
    using System.Windows;
    using Custom.Window;
    using ViewModels;

    /// <summary>
    /// The activity log: one row per entry, newest first, its description under the selected row.
    /// </summary>
    public partial class LogViewControl : CustomChildWindow
    {
        private readonly LogViewControlViewModel _vm;

        public LogViewControl(ActivityLogViewModel log)
        {
            InitializeComponent();
            // The view model fills dataGrid1 and sorts on its second column (Date).
            _vm = new LogViewControlViewModel(dataGrid1, log);
            DataContext = _vm;
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
