namespace Prisarex.AstronomyV2.UI.Controls.Services.Views
{
    using Base.Views;
    using System;
    using System.ComponentModel;
    using System.Management;
    using System.Windows.Controls;
    using ViewModels;
    using WMI.OperatingSystem;

    public partial class ServiceControl : ContentControlViewBase
    {
        private readonly ServiceControlViewModel _vm;
        
        /// <summary>
        /// dataGrid1 exists only after InitializeComponent, and SetEvents needs _vm, so this order
        /// of steps is required.
        /// </summary>
        public ServiceControl(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();
            ViewModel = new ServiceControlViewModel(ms, osstatic);

            _vm = ViewModel as ServiceControlViewModel;
            SetEvents();
            DataContext = _vm;
        }

        private void SetEvents()
        {
            // The first sort is ascending on Columns[1]. The XAML declares no columns, so the grid
            // must have at least two columns by the time FirstLoad fires.
            _vm.FirstLoad += (s, e) =>
                {
                    // Sort
                    _vm.FirstSort(dataGrid1.Columns[1], ListSortDirection.Ascending);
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

            // Set the events we are going to be linking to this viewmodel
            dataGrid1.ContextMenuOpening += _vm.ContextMenuContextMenuOpening;
            // Context menu opening, closing and sorting are handled by the view model rather than
            // the view.
            dataGrid1.ContextMenuClosing += _vm.DataGrid1ContextMenuClosing;
            dataGrid1.Sorting += _vm.DataGridSorting;
        }
    }
}
