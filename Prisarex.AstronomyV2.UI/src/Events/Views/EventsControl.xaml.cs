/*
 * Builds a view model from a WMI management scope and operating-system info, then connects the two
 * in both directions. Grid sorting, context-menu opening and double-click go to the view model. In
 * return, view model events trigger the initial sort, the base-class completion and update
 * notifications, a modal dialog and the progress mask.
 */
#region using

using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Events.ViewModels;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using System;
using System.Management;
using System.Windows.Controls;

#endregion

namespace Prisarex.AstronomyV2.UI.Controls.Events.Views
{
    /// <summary>
    /// Interaction logic for EventsControl.xaml
    /// </summary>
    public partial class EventsControl : ContentControlViewBase
    {
        private readonly EventsControlViewModel _vm;
        public EventsControl(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();
            ViewModel = new EventsControlViewModel(ms, osstatic);
            // _vm is the same object as ViewModel, typed so the view model's own events can be
            // subscribed.
            _vm = ViewModel as EventsControlViewModel;
            // Runs after InitializeComponent because it needs dataGrid1, and after _vm is
            // assigned.
            SetEvents();
            DataContext = _vm;
        }

        private void SetEvents()
        {
            _vm.FirstLoad += (s, e) =>
            {
                // On first load the view model is given the grid's first column and a descending
                // direction, and UpdateSort applies them.
                _vm.SortColumn = dataGrid1.Columns[0];
                _vm.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                _vm.UpdateSort();
            };
            _vm.FirstLoadCompleted += (s, e) => OnBuildCompleted(new EventArgs());
            _vm.Updated += (s, e) => OnUpdated(new EventArgs());
            // Each request opens a new modal dialog for the current item, and ShowDialog blocks
            // until it closes.
            _vm.OpenProperties += (s, e) => new EventProperties(_vm.CurrentViewItem).ShowDialog();

            dataGrid1.Sorting += _vm.DataGridSorting;
            dataGrid1.ContextMenuOpening += _vm.ContextMenuContextMenuOpening;
            dataGrid1.MouseDoubleClick += _vm.DataGrid1MouseDoubleClick;

            _vm.ShowMask += (s, e) => ShowProgressMask();
            _vm.HideMask += (s, e) => HideProgressMask();
        }

        public void ShowProgressMask()
        {
            progressIndicator.Show();
            // A z-index of 1 raises the indicator above its sibling content, and HideProgressMask
            // sets -1 to send it behind again.
            Panel.SetZIndex(progressIndicator, 1);
        }

        public void HideProgressMask()
        {
            progressIndicator.Hide();
            Panel.SetZIndex(progressIndicator, -1);
        }
        
    }
}
