/*
 * Hosts a WPF connection view whose view model is built from a WMI management scope and static
 * operating-system info. The constructor wires view-model events to the grid's initial sort, to
 * the base view's build-completed and updated notifications, and to a properties dialog, and
 * forwards the grid's mouse, context-menu and sort events to the view model.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Connections.Views {
    using System.ComponentModel;
    using System.Management;

    using Base.Views;
    using ViewModels;
    using Prisarex.AstronomyV2.WMI.OperatingSystem;

    public partial class ConnectionControl : ContentControlViewBase {
        private readonly ConnectionControlViewModel _vm;

        public ConnectionControl(ManagementScope ms, OperatingSystemStaticInfo osstatic) {
            #region Constructor initialisation

            InitializeComponent();

            ViewModel = new ConnectionControlViewModel(ms, osstatic);
            _vm = ViewModel as ConnectionControlViewModel;

            SetEvents();

            this.DataContext = _vm;
            #endregion
        }

        private void SetEvents() {
            // The first load sorts by the fourth column, index 3, in descending order, so the grid
            // must define at least four columns.
            this._vm.FirstLoad += (s, e) => { this._vm.FirstSort(this.dataGrid1.Columns[3], ListSortDirection.Descending); }; 
            this._vm.FirstLoadCompleted += (s, e) => { this.OnBuildCompleted(new System.EventArgs()); };
            this._vm.Updated += (s, e) => { this.OnUpdated(new System.EventArgs()); };
            // Opens a modal properties dialog for the view model's current item.
            this._vm.OpenProperties += (s, e) => { new ConnectionProperties(this._vm.CurrentViewItem).ShowDialog(); };
            this.dataGrid1.MouseDoubleClick += this._vm.DataGrid1MouseDoubleClick;
            this.dataGrid1.ContextMenuOpening += this._vm.ContextMenuContextMenuOpening;
            this.dataGrid1.Sorting += this._vm.DataGridSorting;
        }
    }
}
