namespace Prisarex.AstronomyV2.UI.Controls.Main.Views
{
    using System;
    using System.Windows;
    using Custom.Window;
    using Models;
    using ViewModels;

    /// <summary>
    /// Name, company and serial form. Register runs the view model's validation (the key manager
    /// decides); on closing, the registration read back from the registry goes to the callback.
    /// </summary>
    public partial class RegistrationWindow : CustomChildWindow
    {
        private readonly RegistrationWindowViewModel _vm;
        private readonly Main _parent;

        public RegistrationWindow(Main parent, Action<RegistrationInfo> onClosing)
        {
            _parent = parent;
            _vm = new RegistrationWindowViewModel();
            DataContext = _vm;
            InitializeComponent();
            // RegistrationInfo is null when the EULA has not been accepted; nothing is reported
            // then.
            if (onClosing != null)
            {
                Closing += (s, e) =>
                {
                    if (_vm.RegistrationInfo != null) onClosing(_vm.RegistrationInfo);
                };
            }
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
