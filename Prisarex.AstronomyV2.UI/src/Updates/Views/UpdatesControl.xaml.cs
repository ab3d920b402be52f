/*
 * Hosts a grid of updates read through a WMI ManagementScope, with UpdatesControlViewModel doing
 * the loading. SetEvents relays the view model's events. On first load it sorts the first grid
 * column in descending order. First-load completion and later updates are forwarded to the base
 * class's OnBuildCompleted and OnUpdated so the container learns of them.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Updates.Views
{
    using Base.Views;
    using System;
    using System.ComponentModel;
    using System.Management;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ViewModels;
    using WMI.OperatingSystem;

    public partial class UpdatesControl : ContentControlViewBase
    {
        private readonly UpdatesControlViewModel _vm;

        public UpdatesControl(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();
            ViewModel = new UpdatesControlViewModel(ms, osstatic);

            // _vm must be assigned before SetEvents, which subscribes to its events.
            _vm = ViewModel as UpdatesControlViewModel;
            SetEvents();
            DataContext = _vm;
        }

        private void SetEvents()
        {
            _vm.FirstLoad += (s, e) =>
            {
                // Sort
                _vm.FirstSort(dataGrid1.Columns[0], ListSortDirection.Descending);
            };

            _vm.FirstLoadCompleted += (s, e) =>
            {
                // Fire the event OnBuildCompleted so that the container can see we have finished
                OnBuildCompleted(new EventArgs());
            };

            _vm.Updated += (s, e) =>
            {
                // Fire the OnUpdated event
                OnUpdated(new EventArgs());
            };

            dataGrid1.Sorting += _vm.DataGridSorting;
        }

        /// <summary>
        /// Clicking the text block asks the view model to open the update link.
        /// </summary>
        private void TextBlockMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _vm.GoToUpdateLink();
        }
    }
}
