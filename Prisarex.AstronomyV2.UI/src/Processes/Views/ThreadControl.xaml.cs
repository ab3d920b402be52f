/*
 * Shows the threads of one process: the constructor builds a ThreadControlViewModel from the WMI
 * scope, OS info and process id, wires its events, then makes it the DataContext. The view model's
 * first-load and update events are passed on as the base view's build-completed and updated
 * notifications.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Views {
    /// <summary>
    /// Interaction logic for ThreadControl.xaml
    /// </summary>
    public partial class ThreadControl : ContentControlViewBase {
        private readonly ThreadControlViewModel _vm;

        public ThreadControl(ManagementScope ms, string processId, OperatingSystemStaticInfo osstatic) {
            InitializeComponent();
            ViewModel = new ThreadControlViewModel(ms, osstatic, processId);
            _vm = ViewModel as ThreadControlViewModel;
            // SetEvents dereferences _vm, so it must run after the cast above.
            SetEvents();
            DataContext = _vm;
        }

        private void SetEvents() {
            _vm.FirstLoad += (s, e) => {
                                 // The first load sorts rows ascending by the grid's first column.
                                 _vm.FirstSort(dataGrid1.Columns[0], ListSortDirection.Ascending);
                             };
            _vm.FirstLoadCompleted += (s, e) => OnBuildCompleted(new EventArgs());
            _vm.Updated += (s, e) => OnUpdated(new EventArgs());
            // Column-header sorting by the user is handled by the view model.
            dataGrid1.Sorting += _vm.DataGridSorting;
        }
    }
}
