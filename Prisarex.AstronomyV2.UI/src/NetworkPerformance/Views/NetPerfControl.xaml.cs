/*
 * Builds a view model from a WMI management scope and operating-system info. It places the view
 * model's meter and graph elements into the grid. It also connects resizing, grid sorting,
 * selection and the update-speed menu to the view model. Menus and events are wired before
 * DataContext is set.
 */
#region using

using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.ViewModels;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using System;
using System.Management;
using System.Windows.Controls;

#endregion

namespace Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Views
{
    public partial class NetPerfControl : ContentControlViewBase
    {
        private readonly NetPerfControlViewModel _vm;
        public NetPerfControl(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();
            ViewModel = new NetPerfControlViewModel(ms, osstatic);
            _vm = ViewModel as NetPerfControlViewModel;
            SetMenus();
            SetEvents();
            DataContext = _vm;
        }

        private void SetEvents()
        {
            SizeChanged += _vm.NetworkPerformanceControlSizeChanged;

            // Here the first sort goes through FirstSort, ascending on the first column, instead
            // of setting the sort fields directly.
            _vm.FirstLoad += (s, e) => _vm.FirstSort( dataGrid1.Columns[0]
                , System.ComponentModel.ListSortDirection.Ascending);
            _vm.FirstLoadCompleted += (s, e) => OnBuildCompleted(new EventArgs());
            _vm.Updated += (s, e) => OnUpdated(new EventArgs());

            dataGrid1.Sorting += _vm.DataGridSorting;
            dataGrid1.SelectionChanged += _vm.DataGrid1SelectionChanged;
        }

        private void SetMenus()
        {
            // The speed menu reports changes through this callback and starts at two seconds.
            menu_speed.UpdateCallBack = _vm.UpdateMenuSpeed;
            menu_speed.UpdateSpeed = UI.Enums.UpdateSpeed.TwoSeconds;

            // The view model creates the meter and graph placeholder, and the view only puts them
            // in columns 0 and 1 of gridNetworkMeters.
            gridNetworkMeters.Children.Add(_vm.PrgNetworkMeter);
            Grid.SetColumn(_vm.PrgNetworkMeter, 0);
            gridNetworkMeters.Children.Add(_vm.MemoryHistGraphPlaceHolder);
            Grid.SetColumn(_vm.MemoryHistGraphPlaceHolder, 1);
        }
    }

}
