namespace Prisarex.AstronomyV2.UI.Controls.Main.Views
{
    using System;
    using System.Windows;
    using Custom.Window;

    /// <summary>
    /// Shows the licence agreement. On first run the two buttons call back onAccept or onDecline;
    /// opened again from About (firstRun false) it only reads, with a single Close button.
    /// </summary>
    public partial class EULAWindow : CustomChildWindow
    {
        private readonly Action _onAccept;
        private readonly Action _onDecline;

        public EULAWindow(Action onAccept, Action onDecline, bool firstRun)
        {
            _onAccept = onAccept;
            _onDecline = onDecline;
            InitializeComponent();
            if (!firstRun)
            {
                btnAccept.Content = "Close";
                btnDecline.Visibility = Visibility.Collapsed;
            }
        }

        private void AcceptClick(object sender, RoutedEventArgs e)
        {
            Close();
            if (_onAccept != null) _onAccept();
        }

        private void DeclineClick(object sender, RoutedEventArgs e)
        {
            Close();
            if (_onDecline != null) _onDecline();
        }
    }
}
