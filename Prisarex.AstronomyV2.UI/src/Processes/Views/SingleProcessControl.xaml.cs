/*
 * Hosts the CPU measurement display for one process, with the view model doing the work. The
 * constructor creates the view model and passes it this control, wires events and sets
 * DataContext. It then places the view model's CPU meter and history graph side by side. The view
 * model's FirstLoadCompleted and Updated events are passed on through OnBuildCompleted and
 * OnUpdated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Views
{
    public partial class SingleProcessControl : ContentControlViewBase
    {
        /// <summary>
        /// Skips InitializeComponent and leaves _vm null, so no events or controls are set up.
        /// </summary>
        public SingleProcessControl()
        {
        }

        public SingleProcessControl(System.Management.ManagementScope ms, int pid, OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();

            // Passes this control to the view model; _vm is the same object, typed to reach its
            // members.
            ViewModel = new SingleProcessControlViewModel(this, ms, pid, osstatic);
            _vm = ViewModel as SingleProcessControlViewModel;

            SetEvents();

            DataContext = _vm;

            SetControls();
        }

        private readonly SingleProcessControlViewModel _vm;

        /// <summary>
        /// Hides the base member; raised only through OnClose.
        /// </summary>
        public new event EventHandler Close;

        private void SetEvents()
        {
            SizeChanged += _vm.SingleProcessControlSizeChanged;
            _vm.FirstLoadCompleted += (s, e) => OnBuildCompleted(new EventArgs());
            _vm.Updated += (s, e) => OnUpdated(new EventArgs());
        }

        /// <summary>
        /// Sets the controls.
        /// </summary>
        private void SetControls()
        {
            // Meter goes in grid column 0 and the historic graph in column 1 of phMeasurement.
            phMeasurement.Children.Add(_vm.CPUProgressMeter);
            Grid.SetColumn(_vm.CPUProgressMeter, 0);
            phMeasurement.Children.Add(_vm.CPUHistoricGraph);
            Grid.SetColumn(_vm.CPUHistoricGraph, 1);
        }

        public void OnClose(object sender, EventArgs e)
        {
            if (Close != null)
                Close(sender, e);
        }
    }
}
