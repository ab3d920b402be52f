using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Processes.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Processes.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Processes;


namespace Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels
{
    /// <summary>
    /// Keeps PrimaryViewItems in step with the threads of one process. Each pass resets the status
    /// markers, marks every polled thread's row IsActive and then calls DeleteInactiveItems, so
    /// that call can tell which rows this pass did not reach.
    /// </summary>
    public class ThreadControlViewModel : TabContentControlViewModelBase<ThreadModel>
    {
        private readonly ThreadInfoCollection _threadInfoCollection;

        private double _totalPrivCPU;
        private double _totalUserCPU;
        private double _totalCPU;


        private string _statusBarTotalThreads;
        public string StatusBarTotalThreads
        {
            get { return _statusBarTotalThreads; }
            set { SetValue("StatusBarTotalThreads", ref _statusBarTotalThreads, ref value); }
        }

        private string _statusBarTotalCPU;
        public string StatusBarTotalCPU
        {
            get { return _statusBarTotalCPU; }
            set { SetValue("StatusBarTotalCPU", ref _statusBarTotalCPU, ref value); }
        }

        #region Constructors
        public ThreadControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic, string processId)
        {
            StatusBarTotalThreads = "Threads: 0";
            StatusBarTotalCPU = "0";

            this.IsControlInFocus = true;
            this.MScope = ms;
            this.OSstatic = osstatic;
            _threadInfoCollection = new ThreadInfoCollection(MScope, "", processId);

        }
        #endregion Constructors

        #region Public Methods

        public override void UpdateUI(object state)
        {

            // Until PrimaryViewItems exists, nothing is shown or raised.
            if (PrimaryViewItems != null)
            {
                if (IsFirstLoad)
                {
                    try
                    {
                        CurrentViewItem = null;
                        // Cleared before OnFirstLoad so a throwing handler is not retried on the
                        // next update. The catch lets OnFirstLoadCompleted run either way.
                        this.IsFirstLoad = false;
                        // View may need to Calculate column sizes on first load.
                        this.OnFirstLoad(this, null);

                    }
                    catch { }

                    this.OnFirstLoadCompleted(this, null);
                }
                else if (IsControlInFocus)
                {
                    // Re-sorting happens only on later updates and only while the control has
                    // focus.
                    UpdateSort();
                }

                this.StatusBarTotalThreads = "Threads: " + this.RecordCount.ToString("#,##0");
                // Shows the sum of each thread's PercentProcessorTime from the last pass,
                // formatted with App.GlobalVars.FloatingPoint precision. For example, threads at
                // 12.5 and 3.0 give 15.5%.
                this.StatusBarTotalCPU = "CPU Usage: " + StringHelper.FormatPrecision(_totalCPU, App.GlobalVars.FloatingPoint) + "%";

                // Call UI model notification update
                base.UpdateUI(null);
                this.OnUpdated(this, null);
            }

        }

        public override void ProcessDataAsync(object state)
        {
            // Polling runs on the first load and afterwards only while the control is in focus.
            // The state callback at the end runs in every case, so the caller's cycle continues.
            if (this.IsFirstLoad || this.IsControlInFocus)
            {
                // Get number of logical processors for CPU usage calc.
                double logicalProcessorCount = App.GlobalVars.LogicalProcessorCount;

                #region Wrapper
                try
                {

                    #region Reset controller data

                    this.ResetStatusMarkers();

                    // Totals and count start from zero on each pass. If the refresh throws, they
                    // stay at zero and DeleteInactiveItems is skipped for that pass.
                    _totalCPU = 0.0;
                    _totalPrivCPU = 0.0;
                    _totalUserCPU = 0.0;
                    this.RecordCount = 0;

                    #endregion Reset controller data

                    #region Refresh API data
                    _threadInfoCollection.Refresh();
                    #endregion Refresh API data

                    #region Poll for current information

                    List<ThreadInfo> infoList = _threadInfoCollection.Data;

                    foreach (var thread in infoList)
                    {
                        // A thread that throws is skipped: it is not counted and not marked
                        // active. Any CPU figures already added for it stay in the totals.
                        try
                        {
                            // Test if model in Primary View
                            var record = this.PrimaryViewItems.FirstOrDefault(p => p.IDThread == thread.IDThread);

                            // Create new model to house new data, or 
                            // Get model reference so that data can be 
                            // over written with latest performance data.
                            var model = new ThreadModel();

                            // New rows get their identity fields once. Existing rows keep theirs,
                            // and only the measured fields below are overwritten.
                            if (record == null)
                            {   // Entry doesn't exist, add it
                                // Initialize invariant data only
                                model.IDThread = thread.IDThread;
                                model.Caption = thread.Caption;
                                model.IDProcess = thread.IDProcess;
                                model.Name = thread.Name;
                                model.Description = thread.Description;
                                model.StartAddress = thread.StartAddress;

                                this.PrimaryViewItems.Add(model);
                            }
                            else
                            {   // Entry exists, use item reference.
                                model = record;
                            }

                            #region Common to all processes
                            // The previous raw count and timestamp are read from the model here,
                            // so this call must run before both are overwritten with the new
                            // sample. 10,000,000 is the number of 100 ns ticks in a second, so
                            // timestamps 20,000,000 apart span 2 seconds.
                            model.ContextSwitchesPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                thread.ContextSwitchesPerSec,
                                thread.TimestampSys100Ns,
                                model.ContextSwitchesPerSecRaw,
                                model.TimestampSys100Ns,
                                10000000L);

                            model.ContextSwitchesPerSecRaw = thread.ContextSwitchesPerSec;
                            // Rounds to a whole number with group separators, so 1234.6 becomes
                            // "1,235".
                            model.ContextSwitchesPerSecFormatted = model.ContextSwitchesPerSec.ToString("#,##0");

                            // Process Priority
                            model.PriorityDescription = ProcessController.GetPriorityDescription(thread.PriorityBase);
                            model.PriorityBase = thread.PriorityBase;

                            // Current Thread Priority
                            model.PriorityCurrentDescription = ProcessController.GetPriorityDescription(thread.PriorityCurrent);
                            model.PriorityCurrent = thread.PriorityCurrent;

                            // Thread State (often defaults to zero)
                            model.ThreadStateDescription = ProcessController.GetThreadStateDescription(thread.ThreadState);
                            model.ThreadStateTooltip = ProcessController.GetThreadStateTooltip(thread.ThreadState);
                            model.ThreadState = thread.ThreadState;

                            // Thread waiting reason (below) only valid when thread State is 5 "Waiting"
                            if (thread.ThreadState == 5)
                                model.ThreadWaitReasonDescription = ProcessController.GetThreadWaitReason(thread.ThreadWaitReason);
                            else
                                model.ThreadWaitReasonDescription = "";

                            // The raw reason is kept even when its description is blank. The Set*
                            // calls below run while model.TimestampSys100Ns still holds the
                            // previous sample time, and it is overwritten only after them, so keep
                            // that order.
                            model.ThreadWaitReason = thread.ThreadWaitReason;

                            #region Active Attributes
                            // Thread elapsed time
                            ProcessController.SetElapsedTime(thread, model);

                            // Thread Privileged CPU Time
                            ProcessController.SetPercentPrivilegedTime(thread, model, (int)logicalProcessorCount);

                            // Running average CPU for this process
                            _totalPrivCPU += model.PercentPrivilegedTime;

                            // Thread User CPU Time
                            ProcessController.SetPercentUserTime(thread, model, (int)logicalProcessorCount);

                            // Running average CPU for this all subsystem threads (usually one)
                            _totalUserCPU += model.PercentUserTime;

                            // Total Processor Time for process threads
                            ProcessController.SetPercentProcessorTime(thread, model, (int)logicalProcessorCount);

                            // Running average CPU for this all subsystem threads (usually one)
                            _totalCPU += model.PercentProcessorTime;

                            #endregion Active Attributes
                            #endregion Common to all processes

                            // Support comparative calculations
                            model.TimestampSys100Ns = thread.TimestampSys100Ns;

                            // Mark current record as "Active"
                            model.IsActive = true;

                            // Track number of loaded items
                            RecordCount += 1;

                        }
                        catch
                        {
                            // Don't let one thread object fail crash the bunch of threads.
                        }
                    }

                    #endregion Poll for current information

                    #region Poll for non-active items and move to inactive list
                    // Scan collection marking records as "Inactive" that are no longer polled. 
                    DeleteInactiveItems();
                    #endregion Poll for non-active items and move to inactive list

                }
                catch
                {
                }
                #endregion Wrapper
            }

            // Convert the thread state object to a delegate for the child thread
            Action stateDelegate = state as Action;
            // Relay this method to the control that owns this thread.
            if (stateDelegate != null)
                stateDelegate();

        }
        #endregion Public Methods


    }
}
