/*
 * Binds a data grid to the shared activity log and keeps it sorted and counted. The constructor
 * wires the grid's sorting to the base class and applies a first sort. It then starts a one-second
 * timer that refreshes the record count and re-sorts, so entries added between ticks show up
 * within about a second.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Main.Models;
using Prisarex.Extensions;

namespace Prisarex.AstronomyV2.UI.Controls.Main.ViewModels
{
    public class LogViewControlViewModel : SortableDatagridViewModelBase<LogModel>
    {

        #region Fields

        private readonly DataGrid _dg;
        private readonly DispatcherTimer _refreshTimer;

        private string _recordStatus;
        public string RecordStatus
        {
            get { return _recordStatus; }
            set { SetValue("RecordStatus", ref _recordStatus, ref value); }
        }

        #endregion

        #region Constructor

        public LogViewControlViewModel(DataGrid dg, ActivityLogViewModel log)
        {

            _dg = dg;
            PrimaryCollection = log.Entries;
            _dg.ItemsSource = PrimaryCollection;

            // Assign Sorting events to DG
            _dg.Sorting += DataGridSorting;

            RecordStatus = string.Format("Log size: {0} record(s)", PrimaryCollection.Count);
            // Column index 1 gets the initial descending sort, so the grid must already have at
            // least two columns when this runs.
            FirstSort(_dg.Columns[1], ListSortDirection.Descending);

            // Refresh every second
            _refreshTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1000) };
            // A DispatcherTimer ticks on the dispatcher of the thread that created it, so the
            // count and sort are updated there rather than on the thread that added entries.
            _refreshTimer.Tick += delegate
            {
                RecordStatus = string.Format("Log size: {0} record(s)", PrimaryCollection.Count);
                UpdateSort();
            };
            _refreshTimer.Start();

        }

        #endregion

    }
}
