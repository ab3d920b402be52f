/*
 * Hosts a WPF view that builds its view model from a WMI scope and static OS info, binds to it,
 * and re-raises its first-load and update events as the control's own.
 */
namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Views
{
    using System;
    using System.Management;
    using Base.Views;
    using ViewModels;
    using WMI.OperatingSystem;

    public partial class SystemInfoControl : ContentControlViewBase
    {
        private readonly SystemInfoControlViewModel _vm;
        
        public SystemInfoControl(ManagementScope ms, 
            OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();
            ViewModel = new SystemInfoControlViewModel(ms, osstatic);
            _vm = ViewModel as SystemInfoControlViewModel;
            // Must follow the assignment of _vm, because the handlers subscribe on it; called
            // earlier it would throw on null.
            SetEvents();
            DataContext = _vm;
        }

        private void SetEvents()
        {
            _vm.FirstLoadCompleted += 
                (s, e) => OnBuildCompleted(new EventArgs());
            _vm.Updated += (s, e) => OnUpdated(new EventArgs());
        }
    }
}
