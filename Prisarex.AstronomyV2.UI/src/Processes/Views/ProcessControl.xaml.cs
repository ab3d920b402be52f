/*
 * Shows a process list in a data grid and connects it to ProcessControlViewModel. The constructor
 * creates the view model and passes it SetDataGridColumns as a callback. It then hooks the view
 * model's and the grid's events, builds the menus, and sets the data context. The callback fills
 * the column-selection menu and adds one grid column per ColumnData entry, in ColumnData order.
 * Clicking a hideable column's menu item toggles that grid column and passes the column index and
 * its new visibility to the view model.
 */
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Custom.Menu.Views;
using Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Views
{
    public partial class ProcessControl : ContentControlViewBase
    {
        /// <summary>
        /// Same object as the base ViewModel property, kept typed so members can be reached without
        /// casting each time.
        /// </summary>
        readonly ProcessControlViewModel _vm;

        #region Init

        public ProcessControl(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            InitializeComponent();
            ViewModel = new ProcessControlViewModel(ms, osstatic, SetDataGridColumns);
            _vm = ViewModel as ProcessControlViewModel;
            // Must follow the _vm assignment, since both SetEvents and SetMenu dereference it.
            SetEvents();
            SetMenu();
            DataContext = _vm;
        }

        void SetMenu()
        {
            // The same menu item later receives one checkable child per column in
            // SetColumnSelectionMenu.
            var menuItemColumns = _vm.SelectColumnsMenuItem;
            menu_speed.UpdateCallBack = _vm.UpdateMenuSpeed;
            menu_speed.UpdateSpeed = Enums.UpdateSpeed.TwoSeconds;
            menuItemColumns.Header = "Set Columns";
            menuItemColumns.IsCheckable = false;
            var img = new Image { Style = Application.Current.FindResource("menuItemInfoColumns") as Style };
            menuItemColumns.Icon = img;
            menu_processes.Items.Add(menuItemColumns);
            // Marks the selected process's current priority as the submenu opens.
            menu_priority.SubmenuOpened += (s, e) => _vm.MenuPriorityActiveCmd.Execute(null);
        }

        void SetEvents()
        {
            // The first sort targets Columns[0] ascending, so the grid columns must already exist
            // when FirstLoad is raised.
            _vm.FirstLoad += (s, e) => _vm.FirstSort(dataGrid1.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
            _vm.FirstLoadCompleted += (s, e) => OnBuildCompleted(new System.EventArgs());
            _vm.Updated += (s, e) => OnUpdated(new System.EventArgs());
            // Opens a modal properties dialog for the currently selected item, reusing the view
            // model's scope, static OS info and refresh interval.
            _vm.OpenProperties += (s, e) => new ProcessProperties(_vm.CurrentViewItem, _vm.MScope, _vm.OSstatic, _vm.RefreshInterval).ShowDialog();
            _vm.ProcessSelected += (s, e) => dataGrid1.ScrollIntoView(_vm.CurrentViewItem);

            // Context menu, double-click and sorting on the grid are handled by the view model
            // rather than the view.
            dataGrid1.ContextMenuOpening += _vm.ContextMenuContextMenuOpening;
            dataGrid1.MouseDoubleClick += _vm.DataGrid1MouseDoubleClick;
            dataGrid1.Sorting += _vm.DataGridSorting;
        }

        public void SetDataGridColumns(ProcessControlViewModel vm)
        {
            // Must run before ColumnData is read below, and before the menu is built from it.
            vm.PrepareDataGridColumns();
            SetColumnSelectionMenu(vm);

            var rowStyle = FindResource("DataGridStyleStandard") as Style;
            var rowStyleInv = FindResource("DataGridStyleSpecial") as Style;

            foreach (var column in vm.ColumnData)
            {
                var binding = column.Binding;
                // The mode is set on the binding object taken from the column data before it is
                // attached to the new column.
                binding.Mode = BindingMode.OneWay;
                var cols = new DataGridTextColumn
                {
                    Binding = binding,
                    SortMemberPath = column.SortMemberPath,
                    Width = column.Width,
                    ElementStyle = column.ElementStyle,
                    HeaderStyle = column.HeaderStyle
                };

                // Columns shown by default get the standard cell style; hidden ones get the
                // special style. Later toggling changes only Visibility, not CellStyle.
                if (column.IsDefaultViewable)
                {
                    cols.CellStyle = rowStyle;
                    cols.Visibility = Visibility.Visible;
                }
                else
                {
                    cols.CellStyle = rowStyleInv;
                    cols.Visibility = Visibility.Collapsed;
                }

                cols.Header = column.Title;
                dataGrid1.Columns.Add(cols);
            }
        }

        public void SetColumnSelectionMenu(ProcessControlViewModel vm)
        {
            for (var i = 0; i < vm.ColumnData.Count; i++)
            {
                var column = vm.ColumnData[i];

                var menuItem = new MenuItem
                {

                    IsCheckable = true,
                    IsChecked = column.IsDefaultViewable,
                    Header = column.Title,
                    Cursor = Cursors.Hand
                };

                var tooltip = new ToolTip();
                var tooltipTextBlock = new TextBlock { Style = Application.Current.FindResource("ToolTipStyle") as Style, Text = column.Tooltip };
                tooltip.Content = tooltipTextBlock;
                menuItem.ToolTip = tooltip;

                // Columns that cannot be hidden get a disabled item with no click handler, so
                // their check mark stays at IsDefaultViewable.
                if (column.CanHide)
                {
                    menuItem.Click += MenuItemClick;
                }
                else
                {
                    menuItem.IsEnabled = false;
                }

                vm.SelectColumnsMenuItem.Items.Add(menuItem);
            }
        }

        void MenuItemClick(object sender, RoutedEventArgs e)
        {
            var mItem = sender as MenuItem;
            if (mItem == null) return;
            // Maps the header text back to a column position, which works only because grid
            // columns were added in ColumnData order.
            var index = _vm.GetDataColumnIndex(mItem.Header.ToString());
            var col = dataGrid1.Columns[index] as DataGridTextColumn;
            // If the column is not a DataGridTextColumn, nothing is toggled, but
            // UpdateSearcherQuery still runs with false.
            var isVisible = false;
            if (col != null && col.Visibility == Visibility.Visible)
            {
                col.Visibility = Visibility.Collapsed;
            }
            else if (col != null)
            {
                col.Visibility = Visibility.Visible;
                isVisible = true;
            }

            _vm.UpdateSearcherQuery(index, isVisible);
        }
        #endregion

    }
}
