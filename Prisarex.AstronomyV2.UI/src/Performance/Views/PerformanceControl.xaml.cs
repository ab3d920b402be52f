using System;
using System.Collections;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Performance.ViewModels;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.Performance.Views
{
    public partial class PerformanceControl : ContentControlViewBase
    {
        /// <summary>
        /// Typed reference to the view model, used by SetEvents and SetControls. The view model
        /// creates and owns the meter and graph controls. This view only places them in the XAML
        /// grid columns (CPU: Auto, *; memory: Auto, Auto, *).
        /// </summary>
        private readonly PerformanceControlViewModel _vm;

        // Constructor
        public PerformanceControl(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            // Initialize
            InitializeComponent();

            // Set the view model
            ViewModel = new PerformanceControlViewModel(ms, osstatic);
            // The view model was just assigned, so this cast always succeeds. _vm must be set
            // before SetEvents, DataContext and SetControls, because all three read it. The Loaded
            // and SizeChanged handlers are attached here, before the control is ever loaded, so
            // the first load reaches the view model.
            _vm = (ViewModel as PerformanceControlViewModel);

            // Set events
            SetEvents();

            // Set the data context, since no XAML biniding
            DataContext = _vm;

            // Set the controls
            SetControls();
        }

        // Set the events
        private void SetEvents()
        {
            // Loaded event handler
            Loaded += _vm.PerformanceControlBaseLoaded;

            // Size changed event handler
            SizeChanged += _vm.PerformanceControlBaseSizeChanged;

            // First load completed event handler
            _vm.FirstLoadCompleted += delegate { OnBuildCompleted(new EventArgs()); };

            // View model updated event handler
            _vm.Updated += delegate { OnUpdated(new EventArgs()); };
        }

        // Set the controls
        private void SetControls()
        {
            // Set the CPU layout items source
            menu_cpu_layout.ItemsSource = (IEnumerable)_vm.MenuCPULayout;

            // View model set method for the menu update speed
            menu_speed.UpdateCallBack = _vm.UpdateMenuSpeed;

            // Set the menu update speed
            menu_speed.UpdateSpeed = Enums.UpdateSpeed.TwoSeconds;

            // Create the CPU progress meter
            var dockPanel = _vm.CPUProgressMeter;

            // Add the CPU progress meter control (user control)
            gridCpuControls.Children.Add(_vm.CPUProgressMeter);

            // Set the CPU progress meter to column 0
            Grid.SetColumn(dockPanel, 0);

            // Set the CPU graph control (user control)
            grpCPUGraphs.Content = _vm.CPUGraphCtrl;

            // Create the Memory committed progress meter
            dockPanel = _vm.MemoryCommitProgressMeter;

            // Add the memory committed progress meter update control
            gridMemoryControls.Children.Add(dockPanel);

            // Set the memory committed progress meter to column 0
            Grid.SetColumn(dockPanel, 0);

            // Create the memory physical progress meter control
            dockPanel = _vm.MemoryPhysicalProgressMeter;

            // Add the memory physical progress meter and history control (user control)
            gridMemoryControls.Children.Add(dockPanel);

            // Set the memory physical progress meter to column 1
            Grid.SetColumn(dockPanel, 1);

            // Add the memory history graph control (user control)
            gridMemoryControls.Children.Add(_vm.MemoryHistGraph);

            // Set the memory history control to column 2
            Grid.SetColumn(_vm.MemoryHistGraph, 2);
        }
    }
}
