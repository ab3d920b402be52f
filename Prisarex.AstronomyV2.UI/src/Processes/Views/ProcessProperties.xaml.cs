/*
 * Shows one process's details in a window with an information tab and a threads tab. The
 * constructor stores the scope, static OS info, refresh interval and process, creates the view
 * model and wires events, then builds both child controls. Each control is placed into its tab
 * only when its BuildCompleted event fires. The view model's WindowClosed event closes the window.
 */
using System;
using System.Management;
using Prisarex.AstronomyV2.UI.Controls.Custom.Window;
using Prisarex.AstronomyV2.UI.Controls.Processes.Models;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Views
{
    public partial class ProcessProperties : CustomWindow
    {
        private readonly ManagementScope _ms;
        private readonly OperatingSystemStaticInfo _osstatic;
        private readonly long _updateInterval;
        private readonly ProcessModel _currentItem;
        private readonly ProcessPropertiesViewModel _vm;

        private SingleProcessControl _singleProcCtrl;
        private ThreadControl _threadControl;

        public ProcessProperties(ProcessModel currentItem, ManagementScope ms,
                                 OperatingSystemStaticInfo osStatic, long updateInterval)
        {
            _currentItem = currentItem;
            _ms = ms;
            _osstatic = osStatic;
            _updateInterval = updateInterval;

            InitializeComponent();

            _vm = new ProcessPropertiesViewModel(currentItem);
            // Must follow the view model's creation, because SetEvents subscribes to
            // _vm.WindowClosed and would throw on a null _vm.
            SetEvents();

            DataContext = _vm;

            // The tab assignment runs inside BuildCompleted, so each tab stays empty until its
            // control finishes building.
            LoadSingleProcessControl(() => tabInformation.Content = _singleProcCtrl);
            LoadThreadControl(() => tabThreads.Content = _threadControl);
        }

        private void LoadSingleProcessControl(Action followUpTasks)
        {
            _singleProcCtrl = new SingleProcessControl(_ms, _currentItem.IDProcess, _osstatic);
            _singleProcCtrl.Updated += (param0, param1) => { };
            _singleProcCtrl.BuildCompleted += (param0, param1) =>
            {
                if (followUpTasks != null)
                    followUpTasks();
            };
            _singleProcCtrl.BuildUI(_updateInterval);
        }

        private void LoadThreadControl(Action followUpTasks)
        {
            // ThreadControl takes the process id as a string, unlike SingleProcessControl, which
            // takes an int.
            _threadControl = new ThreadControl(_ms, _currentItem.IDProcess.ToString(), _osstatic);
            _threadControl.Updated += (param0, param1) => { };
            _threadControl.BuildCompleted += (param0, param1) =>
            {
                if (followUpTasks != null)
                    followUpTasks();
            };
            _threadControl.BuildUI(_updateInterval);
        }

        private void SetEvents()
        {
            Activated += (param0, param1) => Focus();
            _vm.WindowClosed += (s, e) => Close();
            // Closing the window stops the refresh of both tabs, which nothing else stops.
            Closed += (s, e) => { _singleProcCtrl.ViewModel.Stop(); _threadControl.ViewModel.Stop(); };
        }
    }
}
