/*
 * Builds and refreshes a process-list tab. On each data cycle ProcessDataAsync refreshes a
 * per-process configuration snapshot and a per-process performance snapshot, joins them by process
 * id, and has ProcessController.GetProcessView update or add a ProcessModel in PrimaryViewItems
 * while adding to the running CPU totals. UpdateUI then handles the first load, re-sorting and
 * status bar text, using those totals and a fresh operating-system snapshot.
 * PrepareDataGridColumns links each column to flags on the two config objects, so
 * UpdateSearcherQuery can switch a field's collection on or off. The constructor must run first,
 * because it builds the configs and collections every other method shares.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Base.ViewModels;
    using Commands;
    using Controllers;
    using Enums;
    using Extensions;
    using Extensions.Models;
    using Helpers;
    using Models;
    using Prisarex.Models.V2.Enums;
    using WMI.OperatingSystem;
    using WMI.Processes;

    #endregion

    /// <summary>
    ///     Process Control Logic 
    /// </summary>
    public class ProcessControlViewModel : TabContentControlViewModelBase<ProcessModel>
    {
        #region Fields

        /// <summary>
        /// Initial status bar texts. They are shown until UpdateUI first runs while the control is
        /// in focus and overwrites them.
        /// </summary>
        private string _statusBarProcessText = "Processes: 0";
        private string _statusBarMemoryText = "Physical Memory: 0 K";
        private string _statusBarCPUText = "CPU Usage: 0%";

        private readonly ObservableCollectionEx<ProcessModel> _tempProcessList;        
        /// <summary>
        /// Built once in the constructor from MScope and kept for the life of the view model.
        /// ProcessDataAsync refreshes the first two on every cycle and UpdateUI refreshes the
        /// third. The context menu dialogs read _procDataCollection.Data as it stood after the last
        /// refresh.
        /// </summary>
        private readonly ProcessDataCollection _procDataCollection;
        private readonly ProcessPerfDataCollection _procPerfDataCollection;
        private readonly OperatingSystemDynamicCollection _osDynamicCollection;
        /// <summary>
        /// These same config instances are passed to the collection constructors and stored as
        /// DependentObject on the columns. UpdateSearcherQuery flips flags on them, then assigns
        /// them back to the matching collection's Config before calling UpdateQuery.
        /// </summary>
        private ProcessDataConfig _processConfig;
        private ProcessPerfDataConfig _processPerfConfig;
        /// <summary>
        /// Cycle totals. ProcessDataAsync zeroes them at the start of each run and adds to them for
        /// each performance row. The three CPU totals are passed by ref to GetProcessView, which is
        /// the only place in this class that adds to them. CalculateTotalCPU and the CPU status
        /// text read them afterwards.
        /// </summary>
        private int _totalHandles;
        private int _totalThreads;
        private double _totalCPU;
        private double _totalPrivCPU;
        private double _totalUserCPU;
        /// <summary>
        /// Filled by PrepareDataGridColumns and null until then, so GetDataColumnIndex and
        /// UpdateSearcherQuery must not run earlier. Position in the list is significant, because
        /// UpdateSearcherQuery addresses a column by its index.
        /// </summary>
        private List<ProcessColumnsModel> _columnData;
        /// <summary>
        /// ContextMenuContextMenuOpening recomputes the enabled flags each time the context menu
        /// opens. It also clears the six per-level priority flags, and ContextPriorityCheckBoxes
        /// later sets one of them.
        /// </summary>
        private bool _menuListProcessesIsEnabled;
        private bool _menuListProcessesIsChecked;        
        private bool _menuOFLIsEnabled;
        private bool _menuOFLIsChecked;        
        private bool _menuEndProcessIsEnabled;
        private bool _menuEndProcessIsChecked;        
        private bool _menuEndProcessTreeIsEnabled;
        private bool _menuEndProcessTreeIsChecked;        
        private bool _menuPriorityIsEnabled;
        private bool _menuPriorityRealtimeIsChecked;
        private bool _menuPriorityHighIsChecked;
        private bool _menuPriorityAboveNormalIsChecked;
        private bool _menuPriorityNormalIsChecked;
        private bool _menuPriorityBelowNormalIsChecked;
        private bool _menuPriorityLowIsChecked;        
        private bool _menuPriorityIsChecked;        
        private bool _menuDebugIsEnabled;
        private bool _menuDebugIsChecked;
        private bool _menuPropertiesIsEnabled;
        private MenuItem _selectColumnsMenuItem;
        /// <summary>
        /// Passed by ref to the execute-task dialog in MenuExecuteClick. The list therefore lives
        /// as long as the view model, and the dialog can add to it or replace it between openings.
        /// </summary>
        private List<string> _tasks = new List<string>();

        #endregion

        #region Properties

        /// <summary>
        ///     The configurable DataGrid columns
        /// </summary>
        public List<ProcessColumnsModel> ColumnData
        {
            // Unlike the bound properties below, the setter writes the field directly without
            // SetValue. PrepareDataGridColumns fills the same field, so ColumnData reads null
            // before that method has run.
            get { return _columnData; }
            set { _columnData = value; }
        }

        /// <summary>
        ///     Is the list processes menu item enabled
        /// </summary>
        public bool MenuListProcessesIsEnabled
        {
            get { return _menuListProcessesIsEnabled; }
            set
            {
                // Each bound property passes its backing field by ref to SetValue, together with a
                // lambda naming the property itself.
                SetValue(() => MenuListProcessesIsEnabled, ref _menuListProcessesIsEnabled, ref value);
            }
        }

        public bool MenuListProcessesIsChecked
        {
            get { return _menuListProcessesIsChecked; }
            set
            {
                SetValue(() => MenuListProcessesIsChecked, ref _menuListProcessesIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is the open containing folder menu item enabled
        /// </summary>
        public bool MenuOFLIsEnabled
        {
            get { return _menuOFLIsEnabled; }
            set
            {
                SetValue(() => MenuOFLIsEnabled, ref _menuOFLIsEnabled, ref value);
            }
        }

        public bool MenuOFLIsChecked
        {
            get { return _menuOFLIsChecked; }
            set
            {
                SetValue(() => MenuOFLIsChecked, ref _menuOFLIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is the end menu item enabled
        /// </summary>
        public bool MenuEndProcessIsEnabled
        {
            get { return _menuEndProcessIsEnabled; }
            set
            {
                SetValue(() => MenuEndProcessIsEnabled, ref _menuEndProcessIsEnabled, ref value);
            }
        }

        public bool MenuEndProcessIsChecked
        {
            get { return _menuEndProcessIsChecked; }
            set
            {
                SetValue(() => MenuEndProcessIsChecked, ref _menuEndProcessIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is the end process tree menu item enabled
        /// </summary>
        public bool MenuEndProcessTreeIsEnabled
        {
            get { return _menuEndProcessTreeIsEnabled; }
            set
            {
                SetValue(() => MenuEndProcessTreeIsEnabled, ref _menuEndProcessTreeIsEnabled, ref value);
            }
        }

        public bool MenuEndProcessTreeIsChecked
        {
            get { return _menuEndProcessTreeIsChecked; }
            set
            {
                SetValue(() => MenuEndProcessTreeIsChecked, ref _menuEndProcessTreeIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Set priority command
        /// </summary>
        public ProcessPriorityCommand MenuPriorityCmd { get; set; }

        /// <summary>
        ///     Set priority checkboxes command
        /// </summary>
        public MenuSetPriorityCheckboxesCommand MenuPriorityActiveCmd { get; set; }

        /// <summary>
        ///     Is the priority menu item enabled
        /// </summary>
        public bool MenuPriorityIsEnabled
        {
            get { return _menuPriorityIsEnabled; }
            set
            {
                SetValue(() => MenuPriorityIsEnabled, ref _menuPriorityIsEnabled, ref value);
            }
        }

        /// <summary>
        ///     Is priority real time checked
        /// </summary>
        public bool MenuPriorityRealtimeIsChecked
        {
            get { return _menuPriorityRealtimeIsChecked; }
            set
            {
                // Ticked by ContextPriorityCheckBoxes when the selected process has a PriorityBase
                // of 24 or more.
                SetValue(() => MenuPriorityRealtimeIsChecked, ref _menuPriorityRealtimeIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is priority high checked
        /// </summary>
        public bool MenuPriorityHighIsChecked
        {
            get { return _menuPriorityHighIsChecked; }
            set
            {
                // Ticked when PriorityBase is 13 to 23 inclusive.
                SetValue(() => MenuPriorityHighIsChecked, ref _menuPriorityHighIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is priority abovenormal checked
        /// </summary>
        public bool MenuPriorityAboveNormalIsChecked
        {
            get { return _menuPriorityAboveNormalIsChecked; }
            set
            {
                // Ticked when PriorityBase is 10 to 12 inclusive.
                SetValue(() => MenuPriorityAboveNormalIsChecked, ref _menuPriorityAboveNormalIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is priority normal checked
        /// </summary>
        public bool MenuPriorityNormalIsChecked
        {
            get { return _menuPriorityNormalIsChecked; }
            set
            {
                // Ticked when PriorityBase is 8 or 9.
                SetValue(() => MenuPriorityNormalIsChecked, ref _menuPriorityNormalIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is priority below normal checked
        /// </summary>
        public bool MenuPriorityBelowNormalIsChecked
        {
            get { return _menuPriorityBelowNormalIsChecked; }
            set
            {
                // Ticked when PriorityBase is 6 or 7.
                SetValue(() => MenuPriorityBelowNormalIsChecked, ref _menuPriorityBelowNormalIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is priority low checked
        /// </summary>
        public bool MenuPriorityLowIsChecked
        {
            get { return _menuPriorityLowIsChecked; }
            set
            {
                // Ticked when PriorityBase is 4 or 5.
                SetValue(() => MenuPriorityLowIsChecked, ref _menuPriorityLowIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is priority checked
        /// </summary>
        public bool MenuPriorityIsChecked
        {
            get { return _menuPriorityIsChecked; }
            set
            {
                SetValue(() => MenuPriorityIsChecked, ref _menuPriorityIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is debug enabled
        /// </summary>
        public bool MenuDebugIsEnabled
        {
            get { return _menuDebugIsEnabled; }
            set
            {
                SetValue(() => MenuDebugIsEnabled, ref _menuDebugIsEnabled, ref value);
            }
        }

        /// <summary>
        ///     Is debug checked
        /// </summary>
        public bool MenuDebugIsChecked
        {
            get { return _menuDebugIsChecked; }
            set
            {
                SetValue(() => MenuDebugIsChecked, ref _menuDebugIsChecked, ref value);
            }
        }

        /// <summary>
        ///     Is the properties menu item enabled
        /// </summary>
        public bool MenuPropertiesIsEnabled
        {
            get { return _menuPropertiesIsEnabled; }
            set
            {
                SetValue(() => MenuPropertiesIsEnabled, ref _menuPropertiesIsEnabled, ref value);
            }
        }

        /// <summary>
        /// Update refresh speed
        /// </summary>
        public Action<int> UpdateMenuSpeed { get; internal set; }

        /// <summary>
        /// Select columns main menu item
        /// </summary>
        public MenuItem SelectColumnsMenuItem
        {
            // The constructor starts this as an empty MenuItem, so it is never null after
            // construction.
            get { return _selectColumnsMenuItem; }
            set
            {
                SetValue(() => SelectColumnsMenuItem, ref _selectColumnsMenuItem, ref value);
            }
        }

        public MenuMainCommand MenuMainCmd { get; set; }

        /// <summary>
        /// UpdateUI rewrites this on each tick while the control is in focus. The count is
        /// RecordCount as left by the last ProcessDataAsync run.
        /// </summary>
        public string StatusBarProcessText
        {
            get { return _statusBarProcessText; }
            set
            {
                SetValue(() => StatusBarProcessText, ref _statusBarProcessText, ref value);
            }
        }

        /// <summary>
        /// UpdateUI sets this to "Physical Memory: used / total (percent%)". Both amounts are
        /// formatted by StringHelper.FormatUnitValue using the global memory-unit and precision
        /// settings.
        /// </summary>
        public string StatusBarMemoryText
        {
            get { return _statusBarMemoryText; }
            set
            {
                SetValue(() => StatusBarMemoryText, ref _statusBarMemoryText, ref value);
            }
        }

        /// <summary>
        /// Shows _totalCPU from the last data cycle, formatted to App.GlobalVars.FloatingPoint
        /// decimal places.
        /// </summary>
        public string StatusBarCPUText
        {
            get { return _statusBarCPUText; }
            set
            {
                SetValue(() => StatusBarCPUText, ref _statusBarCPUText, ref value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="ms">Management Scope</param>
        /// <param name="osstatic">OS Static Data</param>
        /// <param name="onLoaded">OnLoaded event handler</param>
        public ProcessControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic, Action<ProcessControlViewModel> onLoaded = null)
        {
            // OSstatic must be assigned before SetInitialProcessPerformanceConfiguration runs,
            // because that method reads OSstatic.Version to decide whether to collect the private
            // working set.
            MScope = ms;
            OSstatic = osstatic;
            SelectColumnsMenuItem = new MenuItem();
            // Sets the refresh period in milliseconds and keeps UITimer in step with it. A value
            // of 2000 gives a two-second interval. A value of 0 stores a zero interval and
            // disables the timer, so updates stay paused until a non-zero speed is set.
            UpdateMenuSpeed = (speed) =>
            {
                RefreshInterval = speed;
                UITimer.Interval = TimeSpan.FromMilliseconds(speed);
                UITimer.IsEnabled = !(speed == 0);
            };

            MenuMainCmd = new MenuMainCommand(this);
            MenuPriorityCmd = new ProcessPriorityCommand(this);
            MenuPriorityActiveCmd = new MenuSetPriorityCheckboxesCommand(this);            

            _tempProcessList = new ObservableCollectionEx<ProcessModel>();

            // Each config is filled before the collection that receives it is constructed.
            // Reversing either pair of lines would pass a null config to that collection.
            SetInitialProcessConfiguration();
            _procDataCollection = new ProcessDataCollection(MScope, _processConfig, -1);

            SetInitialProcessPerformanceConfiguration();
            _procPerfDataCollection = new ProcessPerfDataCollection(MScope, _processPerfConfig, osstatic.Version, -1);

            // Supplies the dynamic OS values, such as free physical memory, that UpdateUI
            // refreshes whenever it writes the status bar.
            _osDynamicCollection = new OperatingSystemDynamicCollection(MScope);

            // The callback runs last, after every command, config and collection exists, so it can
            // use the fully built view model.
            if (onLoaded != null)
            {
                onLoaded(this);
            }
        }

        #endregion

        #region Public Methods         
        /// <summary>
        ///     Updates DataGrid
        /// </summary>
        public override void UpdateUI(object state)
        {
            // While PrimaryViewItems is null nothing happens here: no first load, no status bar,
            // no base update and no OnUpdated.
            if (PrimaryViewItems != null)
            {
                #region First Load
                // IsFirstLoad is cleared before OnFirstLoad is raised. If a first-load handler
                // throws, the exception is swallowed and the next tick does not retry the first
                // load. OnFirstLoadCompleted sits outside the try and fires either way. Clearing
                // CurrentViewItem first means no row starts out selected.
                if (IsFirstLoad)
                {
                    try
                    {
                        CurrentViewItem = null;

                        IsFirstLoad = false;
                        OnFirstLoad(this, null);
                    }
                    catch { }

                    OnFirstLoadCompleted(this, null);
                }
                // Update Datagrid with Data
                else if (IsControlInFocus)
                {
                    // Later ticks re-sort only while the tab has focus. An unfocused tab skips
                    // sorting until it is focused again.
                    UpdateSort();
                }
                #endregion

                #region Update Status bar
                // This check is separate from the first-load branch above. A first-load tick
                // therefore also writes the status bar if the control already has focus.
                if (IsControlInFocus)
                {
                    // The "#,##0" format groups thousands with the current culture's separator, so
                    // 1234 shows as "1,234" under an English culture and 7 shows as "7".
                    StatusBarProcessText = "Processes: " + RecordCount.ToString("#,##0");

                    // Refreshed here rather than in ProcessDataAsync, so free memory is read at
                    // the moment the status bar is written. Only the first entry of Data is used.
                    _osDynamicCollection.Refresh();
                    OperatingSystemDynamicInfo osdynamic = _osDynamicCollection.Data[0];

                    // Memory
                    long physicalMemoryFree = osdynamic.FreePhysicalMemory * 1024;
                    // Both figures are multiplied by 1024 before formatting, which treats the
                    // source values as kilobytes and turns them into bytes. The total comes from
                    // the static snapshot handed to the constructor; the free amount comes from
                    // the dynamic snapshot just refreshed.
                    long physicalMemoryTotal = OSstatic.TotalPhysicalMemory * 1024;
                    long physicalMemoryInUse = physicalMemoryTotal - physicalMemoryFree;

                    string physicalMemoryInUseAsString = StringHelper.FormatUnitValue(physicalMemoryInUse, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    string physicalMemoryTotalAsString = StringHelper.FormatUnitValue(physicalMemoryTotal, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);

                    // The percentage is rounded up. For example, 1,001 in use out of 4,000 gives
                    // 25.025, which Math.Ceiling turns into 26. The multiplication by 100 is done
                    // in long arithmetic before the cast to double.
                    int percentPhysMem = Convert.ToInt32(Math.Ceiling((double)(physicalMemoryInUse * 100) / (double)physicalMemoryTotal));
                    StatusBarMemoryText = "Physical Memory: " + physicalMemoryInUseAsString + " / " + physicalMemoryTotalAsString + " (" + percentPhysMem.ToString() + "%)";

                    // CPU
                    StatusBarCPUText = "CPU Usage: " + StringHelper.FormatPrecision(_totalCPU, App.GlobalVars.FloatingPoint) + "%";
                }
                #endregion

                // The base update runs after this class has set its status texts and before
                // OnUpdated, so Updated subscribers see the new texts.
                base.UpdateUI(null);
                OnUpdated(this, null);
            }
        }

        /// <summary>
        ///     Collect Data (Asyc)
        /// </summary>
        /// <param name="state">Optional state</param>
        public override void ProcessDataAsync(object state)
        {
            // The outer try swallows any failure in the refreshes, the loop or the bookkeeping
            // after it. CalculateTotalCPU and the completion callback below still run in that
            // case, using whatever totals had been reached.
            try
            {
                // All markers and cycle totals are reset before anything is read. Each run
                // therefore starts from zero, and a refresh that throws leaves zero totals rather
                // than the previous cycle's values.
                ResetStatusMarkers();

                _totalHandles = 0;
                _totalThreads = 0;
                _totalCPU = 0;
                _totalPrivCPU = 0;
                _totalUserCPU = 0;
                RecordCount = 0;

                #region Process Config Data Collection
                // The two snapshots are taken one after the other, then joined by process id in
                // the loop below.
                _procDataCollection.Refresh();
                List<ProcessDataInfo> processData = _procDataCollection.Data;
                #endregion

                #region Process Perf Config Data Collection
                _procPerfDataCollection.Refresh();
                List<ProcessPerfDataInfo> processPerfData = _procPerfDataCollection.Data;
                #endregion

                _tempProcessList.Clear();
                // The performance rows drive the loop. A process with no performance row gets no
                // model update this cycle. A performance row with no matching configuration row
                // still goes ahead, using an empty ProcessDataInfo.
                foreach (ProcessPerfDataInfo procPerfData in processPerfData)
                {                                                                               
                    // Each row has its own try, so one failing process is skipped without losing
                    // the rest. A skipped row adds nothing to the thread, handle or record counts.
                    try
                    {
                        int procId = procPerfData.IDProcess;
                        ProcessDataInfo procData = new ProcessDataInfo();
                        // A linear search for each row, so the join makes up to rows × rows
                        // comparisons per cycle. With 200 processes that is up to 40,000 id
                        // checks.
                        ProcessDataInfo processDataTemp = processData.FirstOrDefault(p => p.ProcessId == procPerfData.IDProcess);
                        if (processDataTemp != null)
                        {
                            procData = processDataTemp;
                        }
                        ProcessModel procModel = new ProcessModel();
                        // Reusing the model already listed for this id keeps the same object in
                        // PrimaryViewItems. If CurrentViewItem points at this process, it stays
                        // the same instance across cycles. A new model is created only for an id
                        // that is not yet listed.
                        ProcessModel procModelTemp = PrimaryViewItems.FirstOrDefault(p => p.IDProcess == procId);
                        if (procModelTemp != null)
                        {
                            procModel = procModelTemp;
                        }
                        // GetProcessView is given this callback so it can add a model to
                        // PrimaryViewItems. The procModel passed by ref is whichever instance was
                        // chosen above, reused or new.
                        Action<ProcessModel> addModelCallBack = (view) => { PrimaryViewItems.Add(view); };
                        // The three CPU totals are passed by ref, and this call is the only way
                        // they grow. Every other per-process value is written onto procModel.
                        ProcessController.GetProcessView(procId, App.GlobalVars.PreferredMachineName, procPerfData, this._processPerfConfig, procData, _processConfig, MScope, OSstatic, addModelCallBack, ref procModel, ref _totalCPU, ref _totalPrivCPU, ref _totalUserCPU);

                        // Thread and handle counts come straight from the performance row. They
                        // are added only after GetProcessView returns without throwing.
                        _totalThreads += procPerfData.ThreadCount;
                        _totalHandles += procPerfData.HandleCount;
                        RecordCount = RecordCount + 1;
                    }
                    catch { }
                }

                // Published to App.GlobalVars only when the whole refresh completes. If anything
                // above throws out of the outer try, the globals keep their previous values.
                App.GlobalVars.NumberOfProcesses = RecordCount;
                App.GlobalVars.TotalHandles = _totalHandles;
                App.GlobalVars.TotalThreads = _totalThreads;                

                // Runs once, after every performance row has been visited this cycle. It is
                // skipped if an earlier step throws.
                DeleteInactiveItems();
            }
            catch { }

            // Placed outside the try, so the idle row's figures are recalculated on every cycle,
            // even one that failed part way.
            CalculateTotalCPU();

            // The state argument serves as a completion hook. If it is an Action, it is invoked
            // once everything above has finished. Null or any other type is ignored.
            Action completedCallBack = state as Action;

            if (completedCallBack != null)
            {
                completedCallBack.Invoke();
            }
        }

        /// <summary>
        ///     Select a process to view in process tab
        /// </summary>
        public void GoToProcess(int procId)
        {
            // If no listed process has this id, the method does nothing, not even switching tabs.
            ProcessModel proc = PrimaryViewItems.FirstOrDefault(x => x.IDProcess == procId);

            if (proc != null)
            {
                // An exception from a ProcessSelected handler is swallowed, and the Processes tab
                // is still given focus afterwards.
                try
                {
                    CurrentViewItem = proc;
                    OnProcessSelected(this, null);
                }
                catch { }

                App.GlobalVars.TabViewDispatcher.SetTabFocus(TabViews.Processes);
            }
        }

        /// <summary>
        /// Get name of process based on ID
        /// </summary>
        /// <param name="procId">Target Process Id</param>
        /// <returns>Process name</returns>
        public string GetProcessName(int procId)
        {
            string processName = "";

            try
            {
                // Returns the Name of the first process with this id. An unknown id, or an
                // exception while scanning, gives an empty string.
                List<ProcessModel> processes = PrimaryViewItems.Where(proc => proc.IDProcess == procId).ToList();

                if (processes.Any())
                {
                    processName = processes[0].Name;
                }
            }
            catch { }
            
            return processName;
        }

        /// <summary>
        ///     Set a process priority
        /// </summary>
        /// <param name="priority">The new priority</param>
        public void SetProcessPriority(SetProcessPriority priority)
        {
            try
            {
                // CurrentViewItem is read inside the try, so with no selection the
                // NullReferenceException is swallowed and nothing changes. The model's
                // PriorityBase is updated only after ProcessOperation.SetProcessPriority returns,
                // and it takes the numeric value of the enum member passed in.
                int procId = CurrentViewItem.IDProcess;
                ProcessOperation.SetProcessPriority(MScope, procId, priority);
                CurrentViewItem.PriorityBase = Convert.ToInt32(priority);
            }
            catch { }
        }

        /// <summary>
        /// Prepare Columns
        /// </summary>
        public void PrepareDataGridColumns()
        {
            // FindResource throws if a key is missing from the application resources. The "as
            // Style" cast gives null if the resource exists but is not a Style.
            Style leftAlignCell = Application.Current.FindResource("LeftAlignTextStyle") as Style;
            Style centerAlignCell = Application.Current.FindResource("CenterAlignTextStyle") as Style;
            Style rightAlignCell = Application.Current.FindResource("RightAlignTextStyle") as Style;
            Style headerAlignLeft = Application.Current.FindResource("CellHeaderStyle") as Style;
            Style headerAlignCenter = Application.Current.FindResource("CellHeaderStyleCenter") as Style;
            Style headerAlignRight = Application.Current.FindResource("CellHeaderStyleRight") as Style;

            // A new list is built on each call, replacing any earlier one. The order in which
            // columns are added becomes the index space used by GetDataColumnIndex and
            // UpdateSearcherQuery.
            _columnData = new List<ProcessColumnsModel>();

            #region Pid
            // PID is the only column with CanHide set to false. Like Name, Platform, User, Handles
            // and Threads, it has no DependentObject, so UpdateSearcherQuery leaves both queries
            // unchanged when one of these columns is toggled.
            ProcessColumnsModel c = new ProcessColumnsModel
            {
                Title = "PID",
                Tooltip = "Unique identifier of the process.",
                Binding = new Binding("IDProcess"),
                SortMemberPath = "IDProcess",
                Width = 50,
                ElementStyle = leftAlignCell,
                HeaderStyle = headerAlignLeft,
                IsDefaultViewable = true,
                CanHide = false
            };
            _columnData.Add(c);
            #endregion

            #region Name
            c = new ProcessColumnsModel
            {
                Title = "Name",
                Tooltip = "Name of the process.",
                Binding = new Binding("Name"),
                SortMemberPath = "Name",
                Width = 180,
                ElementStyle = leftAlignCell,
                HeaderStyle = headerAlignLeft,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region Platform
            c = new ProcessColumnsModel
            {
                Title = "Platform",
                Tooltip = "The architecture of the process (x86 or x64).",
                Binding = new Binding("Platform"),
                SortMemberPath = "Platform",
                Width = 60,
                ElementStyle = centerAlignCell,
                HeaderStyle = headerAlignCenter,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region User
            c = new ProcessColumnsModel
            {
                Title = "User",
                Tooltip = "User attached to process.",
                Binding = new Binding("Owner"),
                SortMemberPath = "Owner",
                Width = 160,
                ElementStyle = leftAlignCell,
                HeaderStyle = headerAlignLeft,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region CPU
            // The column displays the formatted string but sorts by the raw PercentProcessorTime
            // number. Sorting therefore compares values rather than text; as text, "9.5" would
            // sort after "10.2". Hiding the column clears PercentProcessorTime on the performance
            // config, a flag the initial configuration sets.
            ProcessColumnsModel perCpu = new ProcessColumnsModel
            {
                Title = "CPU",
                Tooltip = "Percentage of elapsed time that all of the threads of this process used the processor to execute instructions.",
                Binding = new Binding("PercentProcessorTimeFormatted"),
                SortMemberPath = "PercentProcessorTime",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PercentProcessorTime" },
                Width = 72,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = true
            };
            _columnData.Add(perCpu);
            #endregion

            #region CPU Priv
            // Hidden by default. Showing it sets PercentPrivilegedTime on the performance config,
            // a flag SetInitialProcessPerformanceConfiguration does not set.
            c = new ProcessColumnsModel
            {
                Title = "CPU Priv.",
                Tooltip = "Percentage of elapsed time that this thread has spent executing code in privileged mode.",
                Binding = new Binding("PercentPrivilegedTimeFormatted"),
                SortMemberPath = "PercentPrivilegedTime",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PercentPrivilegedTime" },
                Width = 72,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region CPU User
            c = new ProcessColumnsModel
            {
                Title = "CPU User",
                Tooltip = "Percentage of elapsed time that this process's threads have spent executing code in user mode.",
                Binding = new Binding("PercentUserTimeFormatted"),
                SortMemberPath = "PercentUserTime",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PercentUserTime" },
                Width = 72,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Handles
            // Has no DependentObject. HandleCount and ThreadCount are always collected by the
            // initial performance config because ProcessDataAsync sums them, so this column and
            // Threads only change what is displayed.
            c = new ProcessColumnsModel
            {
                Title = "Handles",
                Tooltip = "Total number of handles the process has open.",
                Binding = new Binding("HandleCountFormatted"),
                SortMemberPath = "HandleCount",
                Width = 60,
                ElementStyle = centerAlignCell,
                HeaderStyle = headerAlignCenter,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Threads
            c = new ProcessColumnsModel
            {
                Title = "Threads",
                Tooltip = "Number of threads currently active in this process. An instruction is the basic unit of execution in a processor, and a thread is the object that executes instructions.",
                Binding = new Binding("ThreadCountFormatted"),
                SortMemberPath = "ThreadCount",
                Width = 60,
                ElementStyle = centerAlignCell,
                HeaderStyle = headerAlignCenter,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Working Set
            // Visible by default, matching WorkingSet = true in the initial performance config.
            c = new ProcessColumnsModel
            {
                Title = "Working Set",
                Tooltip = "Maximum number, in bytes, in the working set of this process at any point in time. The working set is the set of memory pages touched recently by the threads in the process. If free memory in the computer is above a threshold, pages are left in the working set of a process even if they are not in use. When free memory falls below a threshold, pages are trimmed from working sets. If they are required, they are then soft-faulted back into the working set before they leave main memory.",
                Binding = new Binding("WorkingSetFormatted"),
                SortMemberPath = "WorkingSet",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "WorkingSet" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region Working Set (Peak)
            c = new ProcessColumnsModel
            {
                Title = "Working Set (Peak)",
                Tooltip = "Maximum number of bytes in the working set of this process at any point in time.",
                Binding = new Binding("WorkingSetPeakFormatted"),
                SortMemberPath = "WorkingSetPeak",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "WorkingSetPeak" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Working Set Private
            // Added only when OSstatic.Version is 6.0 or higher, the same test that enables
            // WorkingSetPrivate in SetInitialProcessPerformanceConfiguration. When this column is
            // absent, every later column sits one index lower, so indices should be found by title
            // through GetDataColumnIndex rather than hard-coded.
            if (OSstatic.Version >= 6.0)
            {
                c = new ProcessColumnsModel
                {
                    Title = "Private Working Set",
                    Tooltip = "Specific Working Set memory that cannot be shared with other processes.",
                    Binding = new Binding("WorkingSetPrivateFormatted"),
                    SortMemberPath = "WorkingSetPrivate",
                    DependentObject = _processPerfConfig,
                    DependentProperties = new[] { "WorkingSetPrivate" },
                    Width = 120,
                    ElementStyle = rightAlignCell,
                    HeaderStyle = headerAlignRight,
                    IsDefaultViewable = true
                };
                _columnData.Add(c);
            }
            #endregion

            #region Private Bytes
            c = new ProcessColumnsModel
            {
                Title = "Private Bytes",
                Tooltip = "Current number of virtual bytes this process has allocated that cannot be shared with other processes.",
                Binding = new Binding("PrivateBytesFormatted"),
                SortMemberPath = "PrivateBytes",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PrivateBytes" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Pool Paged Bytes
            c = new ProcessColumnsModel
            {
                Title = "Paged Pool Bytes",
                Tooltip = "Number of bytes in the paged pool, an area of system memory (physical memory used by the operating system) for objects that can be written to disk when they are not being used.",
                Binding = new Binding("PoolPagedBytesFormatted"),
                SortMemberPath = "PoolPagedBytes",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PoolPagedBytes" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Pool Nonpaged Bytes
            c = new ProcessColumnsModel
            {
                Title = "Non-Paged Pool Bytes",
                Tooltip = "Pool Nonpaged Bytes is the number of bytes in the nonpaged pool, an area of system memory (physical memory used by the operating system) for objects that cannot be written to disk, but must remain in physical memory as long as they are allocated.",
                Binding = new Binding("PoolNonpagedBytesFormatted"),
                SortMemberPath = "PoolNonpagedBytes",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PoolNonpagedBytes" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Virtual Bytes
            c = new ProcessColumnsModel
            {
                Title = "Virtual Bytes",
                Tooltip = "Current size, in bytes, of the virtual address space that the process is using.",
                Binding = new Binding("VirtualBytesFormatted"),
                SortMemberPath = "VirtualBytes",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "VirtualBytes" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Virtual Bytes (Peak)
            c = new ProcessColumnsModel
            {
                Title = "Virtual Bytes (Peak)",
                Tooltip = "Maximum number of bytes of virtual address space that the process has used at any one time.",
                Binding = new Binding("VirtualBytesPeakFormatted"),
                SortMemberPath = "VirtualBytesPeak",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "VirtualBytesPeak" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Page File
            c = new ProcessColumnsModel
            {
                Title = "Page File",
                Tooltip = "Current number of bytes this process has used in the paging file(s).",
                Binding = new Binding("PageFileBytesFormatted"),
                SortMemberPath = "PageFileBytes",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PageFileBytes" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region Page File (Peak)
            c = new ProcessColumnsModel
            {
                Title = "Page File (Peak)",
                Tooltip = "Maximum number of bytes this process has used in the paging file(s).",
                Binding = new Binding("PageFileBytesPeakFormatted"),
                SortMemberPath = "PageFileBytesPeak",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PageFileBytesPeak" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Page Faults
            // Tied to _processConfig rather than the performance config, so toggling it rebuilds
            // the process data query instead of the performance query.
            c = new ProcessColumnsModel
            {
                Title = "Page Faults",
                Tooltip = "Total number of page faults a process has generated.",
                Binding = new Binding("PageFaultsFormatted"),
                SortMemberPath = "PageFaults",
                DependentObject = _processConfig,
                DependentProperties = new[] { "PageFaults" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Page Faults/s
            c = new ProcessColumnsModel
            {
                Title = "Page Faults/s",
                Tooltip = "Rate at which the process is writing bytes to I/O operations.",
                Binding = new Binding("PageFaultsPerSecFormatted"),
                SortMemberPath = "PageFaultsPerSecFormatted",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "PageFaultsPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Data Bytes/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Data Bytes/s",
                Tooltip = "Rate at which the process is reading and writing bytes in I/O operations.",
                Binding = new Binding("IODataBytesPerSecFormatted"),
                SortMemberPath = "IODataBytesPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IODataBytesPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Data Ops/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Data Ops/s",
                Tooltip = "Rate at which the process is issuing read and write I/O operations.",
                Binding = new Binding("IODataOperationsPerSecFormatted"),
                SortMemberPath = "IODataOperationsPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IODataOperationsPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Other Bytes/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Other Bytes/s",
                Tooltip = "Rate at which the process is issuing bytes to I/O operations that do not involve data such as control operations.",
                Binding = new Binding("IOOtherBytesPerSecFormatted"),
                SortMemberPath = "IOOtherBytesPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IOOtherBytesPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Other Ops/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Other Ops/s",
                Tooltip = "Rate at which the process is issuing I/O operations that are neither a read or a write request.",
                Binding = new Binding("IOOtherOperationsPerSecFormatted"),
                SortMemberPath = "IOOtherOperationsPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IOOtherOperationsPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Other Operation Count
            c = new ProcessColumnsModel
            {
                Title = "Other Ops Count",
                Tooltip = "Number of I/O operations performed that are not read or write operations.",
                Binding = new Binding("OtherOperationCount"),
                SortMemberPath = "OtherOperationCount",
                DependentObject = _processConfig,
                DependentProperties = new[] { "OtherOperationCount" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Read Bytes/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Read Bytes/s",
                Tooltip = "Rate at which the process is reading bytes from I/O operations.",
                Binding = new Binding("IOReadBytesPerSecFormatted"),
                SortMemberPath = "IOReadBytesPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IOReadBytesPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Read Ops/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Read Ops/s",
                Tooltip = "Rate at which the process is issuing read I/O operations.",
                Binding = new Binding("IOReadOperationsPerSecFormatted"),
                SortMemberPath = "IOReadOperationsPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IOReadOperationsPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Write Bytes/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Write Bytes/s",
                Tooltip = "Rate at which the process is writing bytes to I/O operations.",
                Binding = new Binding("IOWriteBytesPerSecFormatted"),
                SortMemberPath = "IOWriteBytesPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IOWriteBytesPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region I/O Write Ops/s
            c = new ProcessColumnsModel
            {
                Title = "I/O Write Ops/s",
                Tooltip = "Rate at which the process is writing bytes to I/O operations.",
                Binding = new Binding("IOWriteOperationsPerSecFormatted"),
                SortMemberPath = "IOWriteOperationsPerSec",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "IOWriteOperationsPerSec" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Other Transfer Count
            c = new ProcessColumnsModel
            {
                Title = "Other Transfer Count",
                Tooltip = "Amount of data transferred during operations that are not read or write operations.",
                Binding = new Binding("OtherTransferCountFormatted"),
                SortMemberPath = "OtherTransferCount",
                DependentObject = _processConfig,
                DependentProperties = new[] { "OtherTransferCount" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region CPU Time
            // Depends on two flags. UpdateSearcherQuery sets both KernelModeTime and UserModeTime
            // to this column's visibility, so hiding it also clears the flags behind the
            // Kernel-Mode Time and User-Mode Time columns.
            c = new ProcessColumnsModel
            {
                Title = "CPU Time",
                Tooltip = "CPU Time in 100 nanosecond units.",
                Binding = new Binding("CPUTimeFormatted"),
                SortMemberPath = "CPUTime",
                DependentObject = _processConfig,
                DependentProperties = new[] { "KernelModeTime", "UserModeTime" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Kernel Mode Time
            c = new ProcessColumnsModel
            {
                Title = "Kernel-Mode Time",
                Tooltip = "Time in kernel mode, in 100 nanosecond units.",
                Binding = new Binding("KernelModeTimeFormatted"),
                SortMemberPath = "KernelModeTime",
                DependentObject = _processConfig,
                DependentProperties = new[] { "KernelModeTime" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region User Mode Time
            c = new ProcessColumnsModel
            {
                Title = "User-Mode Time",
                Tooltip = "Time in user mode, in 100 nanosecond units.",
                Binding = new Binding("UserModeTimeFormatted"),
                SortMemberPath = "UserModeTime",
                DependentObject = _processConfig,
                DependentProperties = new[] { "UserModeTime" },
                Width = 120,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion

            #region Time Alive
            // Visible by default and backed by ElapsedTime, which the initial performance config
            // collects.
            c = new ProcessColumnsModel
            {
                Title = "Time Alive",
                Tooltip = "Amount of time the process has been active in total days, hours, minutes and seconds.",
                Binding = new Binding("ElapsedTimeFormatted"),
                SortMemberPath = "ElapsedTime",
                DependentObject = _processPerfConfig,
                DependentProperties = new[] { "ElapsedTime" },
                Width = 90,
                ElementStyle = rightAlignCell,
                HeaderStyle = headerAlignRight,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region File
            // File and Description each depend on one flag on _processConfig.
            // SetInitialProcessConfiguration sets both of those flags.
            c = new ProcessColumnsModel
            {
                Title = "File",
                Tooltip = "Name of the executable related to the process.",
                Binding = new Binding("File"),
                SortMemberPath = "File",
                DependentObject = _processConfig,
                DependentProperties = new[] { "Description" },
                Width = 150,
                ElementStyle = leftAlignCell,
                HeaderStyle = headerAlignLeft,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region Description
            c = new ProcessColumnsModel
            {
                Title = "Description",
                Tooltip = "File description.",
                Binding = new Binding("Description"),
                SortMemberPath = "Description",
                DependentObject = _processConfig,
                DependentProperties = new[] { "ExecutablePath" },
                Width = 250,
                ElementStyle = leftAlignCell,
                HeaderStyle = headerAlignLeft,
                IsDefaultViewable = true
            };
            _columnData.Add(c);
            #endregion

            #region Command Line
            // The widest column. It is hidden by default, yet CommandLine is set in the initial
            // config, so command lines are collected until this column is hidden through
            // UpdateSearcherQuery.
            c = new ProcessColumnsModel
            {
                Title = "Command Line",
                Tooltip = "Command line path and related arguments for execution.",
                Binding = new Binding("CommandLine"),
                SortMemberPath = "CommandLine",
                DependentObject = _processConfig,
                DependentProperties = new[] { "CommandLine" },
                Width = 500,
                ElementStyle = leftAlignCell,
                HeaderStyle = headerAlignLeft,
                IsDefaultViewable = false
            };
            _columnData.Add(c);
            #endregion
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Calculate the idle process CPU by subtracting the total percentage from 100
        /// </summary>
        private void CalculateTotalCPU()
        {
            // Finds the idle row by id 0. If that row is not listed yet, nothing is written.
            List<ProcessModel> list = PrimaryViewItems.Where(proc => proc.IDProcess == 0).ToList();

            if (list.Any())
            {
                ProcessModel idleProcess = list[0];

                // CPU Total
                idleProcess.PercentProcessorTime = 100 - (Math.Round(_totalCPU, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven));
                // Each idle figure is 100 minus the rounded total, floored at zero. With
                // FloatingPoint set to 2, a total of 37.456 rounds to 37.46 and leaves 62.54. A
                // total of 103.2 would give -3.2 and is clamped to 0. Rounding to even turns
                // 12.125 into 12.12.
                idleProcess.PercentProcessorTime = (idleProcess.PercentProcessorTime >= 0) ? idleProcess.PercentProcessorTime : 0;
                idleProcess.PercentProcessorTimeFormatted = StringHelper.FormatPrecision(idleProcess.PercentProcessorTime, App.GlobalVars.FloatingPoint);

                // CPU Total Priviledged
                idleProcess.PercentPrivilegedTime = 100 - (Math.Round(_totalPrivCPU, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven));
                // The privileged and user shares follow the same rule with their own totals. The
                // three idle values are computed independently of one another.
                idleProcess.PercentPrivilegedTime = (idleProcess.PercentPrivilegedTime >= 0) ? idleProcess.PercentPrivilegedTime : 0;
                idleProcess.PercentPrivilegedTimeFormatted = StringHelper.FormatPrecision(idleProcess.PercentPrivilegedTime, App.GlobalVars.FloatingPoint);

                // CPU Total User
                idleProcess.PercentUserTime = 100 - (Math.Round(_totalUserCPU, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven));
                idleProcess.PercentUserTime = (idleProcess.PercentUserTime >= 0) ? idleProcess.PercentUserTime : 0;
                idleProcess.PercentUserTimeFormatted = StringHelper.FormatPrecision(idleProcess.PercentUserTime, App.GlobalVars.FloatingPoint);
            }
        }

        /// <summary>
        ///     Sets the initial process configuration
        /// </summary>
        private void SetInitialProcessConfiguration()
        {
            // The fields collected from the start. Any DependentProperties name that targets this
            // object must match one of its property names exactly.
            _processConfig = new ProcessDataConfig
            {
                Description = true,
                CommandLine = true,
                ExecutablePath = true,
                Name = true,
                ParentProcessId = true,
                ProcessId = true
            };
        }

        /// <summary>
        ///     Sets the initial process performance configuration
        /// </summary>
        private void SetInitialProcessPerformanceConfiguration()
        {
            // IDProcess is needed for the join in ProcessDataAsync, which matches performance rows
            // to configuration rows by id.
            _processPerfConfig = new ProcessPerfDataConfig
            {
                IDProcess = true,
                Name = true,
                ElapsedTime = true,
                PriorityBase = true,
                PageFileBytes = true,
                PercentProcessorTime = true,
                WorkingSet = true
            };

            // The private working set is requested only on version 6.0 or later, the same test
            // PrepareDataGridColumns uses to add its column.
            if (OSstatic.Version >= 6.0)
            {
                _processPerfConfig.WorkingSetPrivate = true;
            }

            // ProcessDataAsync reads HandleCount and ThreadCount for the cycle totals, so these
            // flags are set on every OS version.
            _processPerfConfig.HandleCount = true;
            _processPerfConfig.ThreadCount = true;
            _processPerfConfig.Timestamp_Object = true;
            _processPerfConfig.Timestamp_Sys100NS = true;
        }

        /// <summary>
        ///     Gets the Data Column index from title object
        /// </summary>
        /// <param name="header">Object Name from Object</param>
        /// <returns>int</returns>
        public int GetDataColumnIndex(string header)
        {
            // Scans the list linearly, comparing Title with ordinal, case-sensitive equality, and
            // returns the index of the first match or -1. For example, "Name" gives 1 and "name"
            // gives -1. Passing -1 on to UpdateSearcherQuery would throw.
            int idx = -1;

            for (int i = 0; i < _columnData.Count; i++)
            {
                if (_columnData[i].Title == header)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        #endregion

        #region Context Menu

        /// <summary>
        ///     Event: Open folder containing process file
        /// </summary>
        public void ContextOflClick()
        {
            // Opens Explorer on the folder of the selected process's executable. For example,
            // "C:\Tools\app.exe" yields "C:\Tools", which
            // StringHelper.ConvertDirectoryToRemotePath adjusts for
            // App.GlobalVars.PreferredMachineName before it becomes Explorer's argument. A null or
            // empty path does nothing. There is no try here, so a failing Process.Start reaches
            // the caller.
            string filePath = CurrentViewItem.ExecutablePath;

            if (!string.IsNullOrEmpty(filePath))
            {
                // Explorer's location is built from the SystemRoot environment variable of the
                // machine running this UI.
                System.Diagnostics.ProcessStartInfo explorerInstance =
                       new System.Diagnostics.ProcessStartInfo(Environment.GetEnvironmentVariable("SystemRoot") + "\\explorer.exe");
                string folderPath = System.IO.Path.GetDirectoryName(filePath);
                explorerInstance.Arguments = StringHelper.ConvertDirectoryToRemotePath(App.GlobalVars.PreferredMachineName, folderPath);
                System.Diagnostics.Process.Start(explorerInstance);
            }
        }

        /// <summary>
        ///     Event: List process tree
        /// </summary>
        public void ContextListClick()
        {
            int id = CurrentViewItem.IDProcess;            
            // The dialog receives the process data as of the last refresh, using List handling and
            // WithChildren grouping. Only ShowDialog is guarded, so an exception while
            // constructing the dialog is not caught here.
            Views.ProcessList pl = new Views.ProcessList(MScope, id, _procDataCollection.Data, ProcessHandling.List, ProcessGrouping.WithChildren);

            try
            {
                pl.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        ///     Event: End process
        /// </summary>
        public void ContextEndClick()
        {
            int id = CurrentViewItem.IDProcess;
            // The same dialog in Kill mode with Single grouping, covering only the selected
            // process.
            Views.ProcessList pl = new Views.ProcessList(MScope, id, _procDataCollection.Data, ProcessHandling.Kill, ProcessGrouping.Single);

            try
            {
                pl.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        ///     Event: End process tree
        /// </summary>
        public void ContextEndTreeClick()
        {
            int id = CurrentViewItem.IDProcess;
            // Kill mode with WithChildren grouping, built from the snapshot taken at the last
            // refresh.
            Views.ProcessList pl = new Views.ProcessList(MScope, id, _procDataCollection.Data, ProcessHandling.Kill, ProcessGrouping.WithChildren);

            try
            {
                pl.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        ///     Event: Context properties
        /// </summary>
        public void ContextPropClick()
        {
            // The idle entry (id 0) never opens a properties dialog.
            if (CurrentViewItem.IDProcess != 0)
            {
                OpenPropertiesDialogue();
            }
        }

        /// <summary>
        ///     Event: Attach Debugger
        /// </summary>
        public void ContextDebugClick()
        {
            try
            {
                int id = CurrentViewItem.IDProcess;
                // If ProcessOperation.AttachDebugger returns a non-empty string, it is shown to
                // the user in an exclamation message box. Any exception is swallowed.
                string debuggerFile = ProcessOperation.AttachDebugger(MScope, id);

                if (!string.IsNullOrEmpty(debuggerFile))
                {
                    System.Windows.MessageBox.Show(debuggerFile,
                                            "Attach Debugger",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                }
            }
            catch { }
        }

        /// <summary>
        ///     Context Menu: Event: Opening 
        /// </summary>
        public void ContextMenuContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            try
            {
                // If OriginalSource is not a FrameworkElement, or DataContext is null, the code
                // throws and lands in the catch, which also suppresses the menu.
                object dataContext = (e.OriginalSource as FrameworkElement).DataContext;

                // The type must match exactly. A subclass of ProcessModel, or the idle row with id
                // 0, sets e.Handled and the menu does not open.
                if (dataContext.GetType() == typeof(ProcessModel) && ((ProcessModel)dataContext).IDProcess != 0)
                {
                    // Right-clicking a row makes it the current item, which every context action
                    // then reads.
                    CurrentViewItem = (ProcessModel)dataContext;
                    int procId = CurrentViewItem.IDProcess;
                    string executablePath = CurrentViewItem.ExecutablePath;
                    string processName = CurrentViewItem.Name;

                    // Allow full list menu items (just not System Idle Process
                    MenuListProcessesIsEnabled = procId != 0;

                    // Allow most menu items     
                    bool enableMenuItem = (executablePath.Contains("(none)") == false && !string.IsNullOrEmpty(processName) && processName.ToLower().IndexOf("svchost", StringComparison.Ordinal) == -1);
                    // Most actions are blocked when the path contains "(none)", the name is empty,
                    // or the name contains "svchost" in any letter case. For example,
                    // "SvcHost.exe" disables them, while "notepad.exe" with a real path enables
                    // them. A null ExecutablePath throws on Contains, and the catch then
                    // suppresses the menu.
                    MenuOFLIsEnabled = enableMenuItem;
                    MenuEndProcessIsEnabled = enableMenuItem;
                    MenuEndProcessTreeIsEnabled = enableMenuItem;
                    MenuPriorityIsEnabled = enableMenuItem;
                    MenuDebugIsEnabled = enableMenuItem;


                    // Default Menu Priority to off
                    if (MenuPriorityIsEnabled)
                    {
                        // Every level is cleared because ContextPriorityCheckBoxes only ever sets
                        // one level to true. Without this reset, the previous process's level
                        // would stay ticked alongside the new one.
                        MenuPriorityRealtimeIsChecked = false;
                        MenuPriorityHighIsChecked = false;
                        MenuPriorityAboveNormalIsChecked = false;
                        MenuPriorityNormalIsChecked = false;
                        MenuPriorityBelowNormalIsChecked = false;
                        MenuPriorityLowIsChecked = false;
                    }

                    // Allow Properties
                    MenuPropertiesIsEnabled = true;
                }
                else
                {
                    // Disable options
                    e.Handled = true;
                }
            }
            catch { e.Handled = true; }
        }
        #endregion

        #region DataGrid Fire Events

        /// <summary>
        ///     Events: Mouse Double Click
        /// </summary>
        public void DataGrid1MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Proceeds only when the mouse is directly over a FrameworkElement. The data context
            // is then read from OriginalSource. The idle row (id 0) becomes the current item but
            // opens no dialog.
            System.Windows.IInputElement clickElement = e.MouseDevice.DirectlyOver;

            if (clickElement != null && clickElement is FrameworkElement)
            {
                object dataContext = (e.OriginalSource as FrameworkElement).DataContext;

                if (dataContext.GetType() == typeof(ProcessModel))
                {
                    CurrentViewItem = dataContext as ProcessModel;

                    if (CurrentViewItem != null && CurrentViewItem.IDProcess != 0)
                    {
                        OpenPropertiesDialogue();
                    }
                }
            }
        }

        #endregion

        #region Context Menu - Priorities

        /// <summary>
        ///     Set Priority menu items to correct state
        /// </summary>
        public void ContextPriorityCheckBoxes()
        {
            try
            {
                if (MenuPriorityIsEnabled)
                {
                    // Maps the base priority to one menu level: 4–5 Low, 6–7 Below Normal, 8–9
                    // Normal, 10–12 Above Normal, 13–23 High, 24 and up Realtime. For example, 11
                    // ticks Above Normal, and anything below 4 ticks nothing. Nothing happens
                    // while the priority menu is disabled.
                    int priorityBase = CurrentViewItem.PriorityBase;

                    if (priorityBase >= 4 && priorityBase < 6)
                    {
                        MenuPriorityLowIsChecked = true;
                    }
                    else if (priorityBase >= 6 && priorityBase < 8)
                    {
                        MenuPriorityBelowNormalIsChecked = true;
                    }
                    else if (priorityBase >= 8 && priorityBase < 10)
                    {
                        MenuPriorityNormalIsChecked = true;
                    }
                    else if (priorityBase >= 10 && priorityBase < 13)
                    {
                        MenuPriorityAboveNormalIsChecked = true;
                    }
                    else if (priorityBase >= 13 && priorityBase < 24)
                    {
                        MenuPriorityHighIsChecked = true;
                    }
                    else if (priorityBase >= 24)
                    {
                        MenuPriorityRealtimeIsChecked = true;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        ///     Adjust the DataGrid view (may contain dependencies)
        /// </summary>
        /// <param name="index">The index of the associated title and dependencies</param>
        /// <param name="isVisible">Is the column visible</param>
        public void UpdateSearcherQuery(int index, bool isVisible)
        {
            // The index must come from GetDataColumnIndex against the current column list; -1 or
            // any out-of-range value throws. Each dependent property is set to isVisible through
            // reflection. A name that does not exist on the config type makes GetProperty return
            // null, and the SetValue call then throws.
            ProcessColumnsModel cd = _columnData[index];
            object className = cd.DependentObject;

            if (className != null)
            {
                foreach (string property in cd.DependentProperties)
                {
                    System.Reflection.PropertyInfo pInfo = className.GetType().GetProperty(property);
                    pInfo.SetValue(className, isVisible, null);

                    // The collection is chosen by the config's type: a ProcessPerfDataConfig goes
                    // to the performance collection, and anything else is cast to
                    // ProcessDataConfig. The query is rebuilt once per property. The CPU Time
                    // column, with two properties, rebuilds it twice, the first time with only
                    // KernelModeTime changed.
                    if (className.GetType() == typeof(ProcessPerfDataConfig))
                    {
                        _procPerfDataCollection.Config = (ProcessPerfDataConfig)className;
                        _procPerfDataCollection.UpdateQuery();
                    }
                    else
                    {
                        _procDataCollection.Config = (ProcessDataConfig)className;
                        _procDataCollection.UpdateQuery();
                    }
                }
            }
        }
        #endregion
                   
        #region Toolbar

        /// <summary>
        ///     Event: Execute Task
        /// </summary>
        public void MenuExecuteClick()
        {
            // Opens a modal dialog centred on the screen, passing the same MScope the collections
            // query.
            Views.ExecuteTaskControl executeControl = new Views.ExecuteTaskControl(MScope, ref _tasks);
            executeControl.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            executeControl.ShowDialog();
        }        
        #endregion

        #region Event Aggregators

        // Sender: Event has been fired
        public event EventHandler ProcessSelected;
        public void OnProcessSelected(object sender, EventArgs e)
        {
            // Checks for subscribers first, because raising an event with no handlers attached
            // would throw a NullReferenceException.
            if (ProcessSelected != null)
            {
                ProcessSelected(sender, e);
            }
        }
        #endregion
    }
}
