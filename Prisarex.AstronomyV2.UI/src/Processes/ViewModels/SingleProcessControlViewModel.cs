/*
 * Drives a tab that tracks one process by id. It collects WMI process data and performance data
 * for that pid and shows CPU usage as a progress meter and a history graph. The constructor builds
 * both query configurations and their collections, then lays out the graphs. ProcessDataAsync
 * refreshes the collections and has ProcessController.GetProcessView write into CurrentViewItem;
 * UpdateUI then pushes that item's processor and privileged time into the graph and meter. A size
 * change hides the graph behind a rendering message, and the next focused UpdateUI shows it again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Base.Views;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Views;
using Prisarex.AstronomyV2.UI.Controls.Processes.Controllers;
using Prisarex.AstronomyV2.UI.Controls.Processes.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.Processes;
using Prisarex.UI.Graphs;
using Prisarex.UI.Progress;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.ViewModels
{
    public class SingleProcessControlViewModel : TabContentControlViewModelBase<ProcessModel>
    {
        #region Constants

        /// <summary>
        /// Layout values for the history graph, applied in BuildGraphs before the graph's Build
        /// call.
        /// </summary>
        const int MaxRowCompressionFactorDefault = 2;
        const int ScrollPaddingDefault = 18;
        const int DefaultHorizontalCellCountDefault = 48;
        const int DefaultVerticalCellCountDefault = 12;
        const int DefaultGraphMarginDefault = 2;
        const int DefaultGraphGridMarginDefault = 2;

        #endregion

        /// <summary>
        /// Both collections are bound to one pid and one configuration when they are created, so
        /// the tab cannot switch to another process later.
        /// </summary>
        private readonly ProcessDataCollection _procDataCollection;
        private readonly ProcessPerfDataCollection _procPerfDataCollection;
        private ProcessDataConfig _processConfig;
        private ProcessPerfDataConfig _processPerfConfig;
        private readonly int _pid;

        private ProgressMeterControl _cpuProgressMeter;
        private HistoricGraphControl _cpuHistoricGraph;

        #region Public Properties

        public ProgressMeterControl CPUProgressMeter
        {
            get { return _cpuProgressMeter; }
            set { SetValue(() => CPUProgressMeter, ref _cpuProgressMeter, ref value); }
        }

        public HistoricGraphControl CPUHistoricGraph
        {
            get { return _cpuHistoricGraph; }
            set { SetValue(() => CPUHistoricGraph, ref _cpuHistoricGraph, ref value); }
        }

        #endregion

        public SingleProcessControlViewModel(ContentControlViewBase parent, ManagementScope ms, int pid, OperatingSystemStaticInfo osstatic)
        {
            // Starting in focus lets the first data pass and the first UI update run in full.
            IsControlInFocus = true;
            MScope = ms;
            OSstatic = osstatic;
            _pid = pid;

            CurrentViewItem = new ProcessModel();
            CPUProgressMeter = new ProgressMeterControl();
            CPUHistoricGraph = new HistoricGraphControl();

            // Each configuration has to exist before its collection is created, because the
            // collection takes the configuration object in its constructor.
            SetInitialProcessConfiguration();
            _procDataCollection = new ProcessDataCollection(MScope, _processConfig, _pid);

            SetInitialProcessPerformanceConfiguration();
            // The performance collection also receives the OS version, which
            // SetInitialProcessPerformanceConfiguration uses to decide on WorkingSetPrivate.
            _procPerfDataCollection = new ProcessPerfDataCollection(MScope, _processPerfConfig, osstatic.Version, _pid);

            BuildGraphs();
        }

        private void SetInitialProcessConfiguration()
        {
            _processConfig = new ProcessDataConfig
                {
                    Description = true,
                    CommandLine = true,
                    ExecutablePath = true,
                    Handle = true,
                    KernelModeTime = true,
                    MaximumWorkingSetSize = true,
                    MinimumWorkingSetSize = true,
                    Name = true,
                    OtherOperationCount = true,
                    OtherTransferCount = true,
                    PageFaults = true,
                    ParentProcessId = true,
                    ProcessId = true,
                    QuotaNonPagedPoolUsage = true,
                    QuotaPagedPoolUsage = true,
                    QuotaPeakNonPagedPoolUsage = true,
                    QuotaPeakPagedPoolUsage = true,
                    ReadOperationCount = true,
                    ReadTransferCount = true,
                    WriteOperationCount = true,
                    WriteTransferCount = true,
                    UserModeTime = true
                };
        }

        private void SetInitialProcessPerformanceConfiguration()
        {
            // Every field is requested except WorkingSetPrivate, which is requested only when the
            // OS version is 6.0 or higher. For example, version 5.1 leaves it false.
            _processPerfConfig = new ProcessPerfDataConfig
                {
                    Description = true,
                    ElapsedTime = true,
                    HandleCount = true,
                    IDProcess = true,
                    IODataBytesPerSec = true,
                    IODataOperationsPerSec = true,
                    IOOtherBytesPerSec = true,
                    IOOtherOperationsPerSec = true,
                    IOReadBytesPerSec = true,
                    IOReadOperationsPerSec = true,
                    IOWriteBytesPerSec = true,
                    IOWriteOperationsPerSec = true,
                    Name = true,
                    PageFaultsPerSec = true,
                    PageFileBytes = true,
                    PageFileBytesPeak = true,
                    PercentProcessorTime = true,
                    PercentPrivilegedTime = true,
                    PercentUserTime = true,
                    PoolNonpagedBytes = true,
                    PoolPagedBytes = true,
                    PriorityBase = true,
                    PrivateBytes = true,
                    ThreadCount = true,
                    VirtualBytes = true,
                    VirtualBytesPeak = true,
                    WorkingSet = true,
                    WorkingSetPeak = true,
                    WorkingSetPrivate = OSstatic.Version >= 6.0,
                    Timestamp_Object = true,
                    Timestamp_Sys100NS = true
                };
        }

        /// <summary>
        /// On the first call, the "init" and "inited" events fire once. Graph data maps then get a
        /// point, and the meter and graph are redrawn only while the control is in focus. OnUpdated
        /// fires at the end of every call.
        /// </summary>
        public override void UpdateUI(object state)
        {
            if (IsFirstLoad)
            {
                //fire "init" event before graphs are built

                try
                {
                    // The flag is cleared before OnFirstLoad, so an exception from the handler,
                    // which the empty catch swallows, cannot make the first-load block run again.
                    // Because IsFirstLoad is already false, the focus check further down depends
                    // only on IsControlInFocus.
                    IsFirstLoad = false;
                    OnFirstLoad(this, null);
                }
                catch { }

                //fire "inited" event after graphs are built

                OnFirstLoadCompleted(this, null);
            }

            // The point label has the form month/day/year and 24-hour time, followed by an AM/PM
            // designator after a colon. The two strings read DateTime.Now separately, so they can
            // differ by a moment.
            string timeStamp = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:tt");
            string nowLong = DateTime.Now.ToLongDateString() + ", " + DateTime.Now.ToLongTimeString();

            // The data maps are fed on every call, even when the control is out of focus. Only the
            // redraw below is tied to focus.
            CPUHistoricGraph.UpdateDataMap("Processor Time", new DataPoint(timeStamp, CurrentViewItem.PercentProcessorTime, CurrentViewItem.PercentProcessorTime));
            CPUHistoricGraph.UpdateDataMap("Privileged Time", new DataPoint(timeStamp, CurrentViewItem.PercentPrivilegedTime, CurrentViewItem.PercentPrivilegedTime));

            if (IsControlInFocus || IsFirstLoad)
            {
                //update progress meter

                CPUProgressMeter.Update("Processor Time", CurrentViewItem.PercentProcessorTime);

                // The bar stays green up to 75 percent and turns red above it: 75 stays green,
                // while 75.1 or 80 turns red.
                ControlTemplate template = Application.Current.FindResource("StandardProgressGreen") as ControlTemplate;

                if (CurrentViewItem.PercentProcessorTime > 75)
                {
                    template =
                        Application.Current.FindResource("StandardProgressRed") as ControlTemplate;
                }

                CPUProgressMeter.UpdateTemplate("Processor Time", template);
                // Only the text on the meter is rounded to the App.GlobalVars.FloatingPoint
                // precision; the tooltip below shows the raw values.
                CPUProgressMeter.UpdateDisplayText(StringHelper.FormatPrecision(CurrentViewItem.PercentProcessorTime, App.GlobalVars.FloatingPoint) + "%");

                //overlay
                CPUProgressMeter.Update("Privileged Time", CurrentViewItem.PercentPrivilegedTime);

                //update graph

                CPUHistoricGraph.ScrollPadding = 1;

                // UpdateGraph is given this action to run. Showing the graph and hiding the
                // rendering message here reverses what SingleProcessControlSizeChanged does.
                Action action = () =>
                    {
                        string toolTipContent = "Current Reading:\n(" + nowLong + ")\n\n" +
                                                "Percent Processor Time:  " + CurrentViewItem.PercentProcessorTime + "%\n" +
                                                "Percent Privileged Time:  " + CurrentViewItem.PercentPrivilegedTime + "%";
                        CPUHistoricGraph.UpdateTooltipContent(toolTipContent);
                        CPUProgressMeter.UpdateTooltipContent(toolTipContent);
                        CPUHistoricGraph.ShowGraph();
                        CPUHistoricGraph.HideRenderingMessage();
                    };

                CPUHistoricGraph.UpdateGraph(action);
            }

            OnUpdated(this, null);
        }

        /// <summary>
        /// Data work runs only while the control is in focus or on the first load. Any exception
        /// from it is swallowed. The Action in state is invoked in every case, and a state that is
        /// not an Action is ignored.
        /// </summary>
        public override void ProcessDataAsync(object state)
        {
            if (IsControlInFocus || IsFirstLoad)
            {
                try
                {
                    // Performance data is refreshed before process data. Only the first entry of
                    // each list is used, and if either list is empty CurrentViewItem keeps its
                    // previous values.
                    _procPerfDataCollection.Refresh();
                    var processPerfDataList = _procPerfDataCollection.Data;

                    _procDataCollection.Refresh();
                    var processDataList = _procDataCollection.Data;

                    if (processPerfDataList.Any())
                    {
                        var processPerfData = processPerfDataList[0];

                        if (processDataList.Any())
                        {
                            var processData = processDataList[0];

                            // These prior values start at zero on every call, and whatever
                            // GetProcessView writes back to them is dropped when the method
                            // returns.
                            double priorTime = 0;
                            double priorPrivTime = 0;
                            double priorTimestamp = 0;

                            // A property cannot be passed by ref, so the current item goes through
                            // a local.
                            var procModel = CurrentViewItem;

                            ProcessController.GetProcessView(
                                _pid,
                                App.GlobalVars.PreferredMachineName,
                                processPerfData,
                                _processPerfConfig,
                                processData,
                                _processConfig,
                                MScope,
                                OSstatic,
                                null,
                                ref procModel,
                                ref priorTime,
                                ref priorPrivTime,
                                ref priorTimestamp);
                        }
                    }
                }
                catch { }
            }

            (state as Action)?.Invoke();
        }

        /// <summary>
        /// The meter's bar keys "Processor Time" and "Privileged Time" must match the keys that
        /// UpdateUI uses in Update and UpdateTemplate.
        /// </summary>
        public void BuildGraphs()
        {
            //...Progress Meter.................................................................................

            CPUProgressMeter.HeaderTitle = "CPU Usage";
            CPUProgressMeter.InitialText = "0%";

            CPUProgressMeter.Width = 98;
            CPUProgressMeter.Height = 200;

            CPUProgressMeter.Add("Processor Time", 40, double.NaN, 0,
                Application.Current.FindResource("StandardProgressGreen") as ControlTemplate);

            CPUProgressMeter.Add("Privileged Time", 40, double.NaN, 0,
                Application.Current.FindResource("OverlayProgressBlue") as ControlTemplate);

            CPUProgressMeter.BuildUI();

            //...Historic Graph.................................................................................

            CPUHistoricGraph.HeaderTitle = "CPU Usage History";

            CPUHistoricGraph.MaxRowCompressionFactor = MaxRowCompressionFactorDefault;
            CPUHistoricGraph.ScrollPadding = ScrollPaddingDefault;
            CPUHistoricGraph.HorizontalCellCount = DefaultHorizontalCellCountDefault;
            CPUHistoricGraph.VerticalCellCount = DefaultVerticalCellCountDefault;
            CPUHistoricGraph.GraphMargin = DefaultGraphMarginDefault;
            CPUHistoricGraph.GraphGridMargin = DefaultGraphGridMarginDefault;

            CPUHistoricGraph.Build();

            // This redraws the built graph once with no follow-up action, before any data map
            // exists.
            CPUHistoricGraph.UpdateGraph(null);

            // The data map names are the keys that UpdateUI passes to UpdateDataMap; the last
            // argument differs between the two lines, 1.2 here and 1.8 for processor time.
            CPUHistoricGraph.AddDataMap(
                "Privileged Time",
                "Timestamp",
                "Privileged Time (%)",
                Color.FromArgb(255, 131, 215, 223), //turquoise
                1.2);

            CPUHistoricGraph.AddDataMap(
                "Processor Time",
                "Timestamp",
                "Processor Time (%)",
                Color.FromArgb(255, 0, 215, 0), //green
                1.8);
        }

        /// <summary>
        /// Size changes only hide the graph and show the message; the graph reappears when the
        /// action passed from UpdateUI runs after a redraw.
        /// </summary>
        public void SingleProcessControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            CPUHistoricGraph.HideGraph();
            CPUHistoricGraph.ShowRenderingMessage("Rendering Graph...");
        }
    }
}
