using System.ComponentModel;
using System.Windows.Controls;
using Prisarex.Extensions.MVVM.Models;
using Prisarex.Extensions.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Base.ViewModels
{
    /// <summary>
    /// Keeps a DataGrid's sort in the view model: the grid's own sorting is replaced by a sort of
    /// PrimaryCollection on the chosen column's SortMemberPath, which UpdateSort re-applies after
    /// the data changes.
    /// </summary>
    public abstract class SortableDatagridViewModelBase<T> : ModelBase
    {
        public ObservableCollectionEx<T> PrimaryCollection { get; set; }
        public DataGridColumn SortColumn { get; set; }
        public ListSortDirection SortDirection { get; set; }

        public void FirstSort(DataGridColumn column, ListSortDirection direction)
        {
            SortColumn = column;
            SortDirection = direction;
            UpdateSort();
        }

        public void UpdateSort()
        {
            if (SortColumn == null || PrimaryCollection == null || string.IsNullOrEmpty(SortColumn.SortMemberPath))
            {
                return;
            }
            PrimaryCollection.Sort(SortColumn.SortMemberPath, SortDirection);
            SortColumn.SortDirection = SortDirection;
        }

        /// <summary>
        /// A click on the sorted column reverses its direction; a click on another column sorts it
        /// ascending.
        /// </summary>
        public void DataGridSorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            if (SortColumn == e.Column)
            {
                SortDirection = SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }
            else
            {
                if (SortColumn != null)
                {
                    SortColumn.SortDirection = null;
                }
                SortColumn = e.Column;
                SortDirection = ListSortDirection.Ascending;
            }
            UpdateSort();
        }
    }
}
