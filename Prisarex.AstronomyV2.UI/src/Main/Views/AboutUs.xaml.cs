/*
 * Shows an about dialog as a child window of the main window, bound to an AboutUsViewModel. Its
 * buttons open the registration and EULA windows inside the parent's MainContent through
 * ChildWindowHelper. The registration callback writes the returned name and company back into the
 * view model's RegistrationInfo. An optional onClosing action runs when the window is closing.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Main.Views
{
    using Custom.Window;
    using Prisarex.AstronomyV2.UI.Helpers;
    using System;
    using System.Windows;
    using ViewModels;

    /// <summary>
    /// Interaction logic for aboutus.xaml
    /// </summary>
    public partial class AboutUs : CustomChildWindow
    {
        private readonly AboutUsViewModel _vm;
        private readonly Main _parent;

        public AboutUs(Main parent, Action onClosing = null)
        {
            _parent = parent;
            _vm = new AboutUsViewModel();

            // The DataContext is set before InitializeComponent, so bindings in the XAML find the
            // view model as soon as they are created.
            DataContext = _vm;

            InitializeComponent();

            // With no callback, no Closing handler is attached.
            if (onClosing != null)
            {
                Closing += (s, e) =>
                    {
                        onClosing();
                    };
            }
        }

        private void RegisterEvent(object sender, RoutedEventArgs e)
        {
            // The registration window calls this with its result. A null or empty name sets both
            // fields to "Not Registered". With a name but no company, e.g. Name "A" and Company
            // "", the company is shown as "Not Listed".
            Action<Models.RegistrationInfo> callback = registrationInfo =>
                {
                    if (!String.IsNullOrEmpty(registrationInfo.Name))
                    {
                        _vm.RegistrationInfo.Name = registrationInfo.Name;
                        _vm.RegistrationInfo.Company = String.IsNullOrEmpty(registrationInfo.Company) ? "Not Listed" : registrationInfo.Company;
                    }
                    else
                    {
                        _vm.RegistrationInfo.Name = "Not Registered";
                        _vm.RegistrationInfo.Company = "Not Registered";
                    }
                };

            // Open the registration window
            ChildWindowHelper.OpenChildWindow(new RegistrationWindow(_parent, callback), _parent.MainContent);
        }

        private void EULAButtonClick(object sender, RoutedEventArgs e)
        {
            // The EULA window opens in the same MainContent host as the registration window.
            ChildWindowHelper.OpenChildWindow(new EULAWindow(null, null, false), _parent.MainContent);
        }

        // Closing runs onClosing, which refreshes the main window's title after a registration.
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
