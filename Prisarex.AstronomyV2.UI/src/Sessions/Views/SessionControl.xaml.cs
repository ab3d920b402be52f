/*
 * Lists sessions in dataGrid1. The view model handles loading, sorting, the context menu and
 * ending remote connections. Its events are passed on through the base view's build, update and
 * remote-connection methods.
 */
using System;
using System.ComponentModel;
using System.Management;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Sessions.ViewModels;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.Sessions.Views
{
    public partial class SessionControl : ContentControlViewBase
    {
        public SessionControl(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();
            ViewModel = new SessionControlViewModel(ms, osstatic);
            _vm = ViewModel as SessionControlViewModel;

            SetEvents();

            DataContext = _vm;
        }

        private readonly SessionControlViewModel _vm;

        private void SetEvents()
        {
            // On the first load, the grid is sorted by its first column in ascending order.
            _vm.FirstLoad += (s, e) => _vm.FirstSort(dataGrid1.Columns[0], ListSortDirection.Ascending);
            _vm.FirstLoadCompleted += (s, e) => OnBuildCompleted(new EventArgs());
            _vm.EndRemoteConnection += (s, e) => OnEndRemoteConnection(new EventArgs());
            _vm.Updated += (s, e) => OnUpdated(new EventArgs());
            dataGrid1.ContextMenuOpening += _vm.ContextMenuContextMenuOpening;
            dataGrid1.Sorting += _vm.DataGridSorting;
            // Opens a SendMessage window for the session currently selected in the view, hosted in
            // MainContent.
            _vm.SendMessage +=
                (s, e) =>
                ChildWindowHelper.OpenChildWindow(new SendMessage(_vm.CurrentViewItem), MainContent);
        }
    }
}
