using System;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Threading;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.Extensions.MVVM.Models;
using Prisarex.Extensions.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Base.ViewModels
{
    /// <summary>
    /// Base of every tab's view model. Each pass runs ProcessDataAsync on a pool thread with an
    /// Action as its state; the Action brings UpdateUI back to the UI thread, after which the model
    /// is updatable again. UITimer starts a pass on every tick; a tick that comes while a pass is
    /// still running is skipped.
    /// </summary>
    public abstract class TabContentControlViewModelBase<T> : SortableDatagridViewModelBase<T>, ITabContentControlViewModel
        where T : ModelBase
    {
        private T _currentViewItem;
        private readonly Dispatcher _dispatcher;

        public event EventHandler FirstLoad;
        public event EventHandler FirstLoadCompleted;
        public event EventHandler Updated;
        public event EventHandler OpenProperties;

        protected TabContentControlViewModelBase()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            PrimaryCollection = new ObservableCollectionEx<T>();
            IsFirstLoad = true;
            IsUpdatable = true;
            UITimer = new DispatcherTimer();
            UITimer.Tick += (s, e) => UpdateUIAsync();
        }

        public ManagementScope MScope { get; set; }
        public OperatingSystemStaticInfo OSstatic { get; set; }
        public bool IsFirstLoad { get; set; }
        public bool IsControlInFocus { get; set; }
        public bool IsUpdatable { get; set; }
        public int RecordCount { get; set; }
        public long RefreshInterval { get; set; }
        public DispatcherTimer UITimer { get; }
        public ObservableCollectionEx<T> PrimaryViewItems => PrimaryCollection;

        public T CurrentViewItem
        {
            get => _currentViewItem;
            set => SetValue(nameof(CurrentViewItem), ref _currentViewItem, ref value);
        }

        /// <summary>
        /// Loads the first pass at once, then refreshes every refreshInterval milliseconds (0: no
        /// refresh).
        /// </summary>
        public void Start(long refreshInterval)
        {
            RefreshInterval = refreshInterval;
            if (refreshInterval > 0)
            {
                UITimer.Interval = TimeSpan.FromMilliseconds(refreshInterval);
                UITimer.Start();
            }
            UpdateUIAsync();
        }

        public void Stop()
        {
            UITimer.Stop();
        }

        public void UpdateUIAsync()
        {
            if (!IsUpdatable)
            {
                return;
            }
            IsUpdatable = false;
            Action onDone = () => _dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    UpdateUI(null);
                }
                finally
                {
                    IsUpdatable = true;
                }
            }));
            ThreadPool.QueueUserWorkItem(ProcessDataAsync, onDone);
        }

        /// <summary>
        /// Collects the data off the UI thread and then calls the Action given as state.
        /// </summary>
        public virtual void ProcessDataAsync(object state)
        {
            (state as Action)?.Invoke();
        }

        /// <summary>
        /// Shows the collected data on the UI thread; the overrides do the work.
        /// </summary>
        public virtual void UpdateUI(object state)
        {
        }

        public virtual void OpenPropertiesDialogue()
        {
            if (CurrentViewItem != null)
            {
                OnOpenProperties(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Marks every row inactive before a pass; the rows the pass sees are marked active again.
        /// </summary>
        public void ResetStatusMarkers()
        {
            foreach (T item in PrimaryViewItems.ToList())
            {
                item.IsActive = false;
            }
        }

        /// <summary>
        /// Removes the rows the last pass did not see.
        /// </summary>
        public void DeleteInactiveItems()
        {
            foreach (T item in PrimaryViewItems.Where(p => !p.IsActive).ToList())
            {
                PrimaryViewItems.Remove(item);
            }
        }

        public void OnFirstLoad(object sender, EventArgs e) => FirstLoad?.Invoke(sender, e);
        public void OnFirstLoadCompleted(object sender, EventArgs e) => FirstLoadCompleted?.Invoke(sender, e);
        public void OnUpdated(object sender, EventArgs e) => Updated?.Invoke(sender, e);
        public void OnOpenProperties(object sender, EventArgs e) => OpenProperties?.Invoke(sender, e);
    }
}
