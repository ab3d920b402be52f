/*
 * Samples WMI-backed operating system, memory and logical processor collections, turns the raw
 * counters into percentages and display strings on a shared PerformanceModel, and pushes those
 * values into progress meters, a CPU graph control and a memory history graph. ProcessDataAsync is
 * the writer: it refreshes the three collections and fills _currentView. UpdateUI is the reader:
 * it copies _currentView into the controls, so a sample only appears after ProcessDataAsync has
 * run before it. The constructor builds the controls, the layout menu and the initial CPU layout,
 * and menu commands come back in through SetCPULayout. The base flags IsControlInFocus and
 * IsFirstLoad gate most display work and the detail fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Diagnostics;
using System.Management;

using Prisarex.AstronomyV2.WMI;
using Prisarex.Models.V2.Enums;
using Prisarex.AstronomyV2.WMI.Hardware;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs;
using Prisarex.AstronomyV2.UI.Controls.Performance.Models;
using Prisarex.AstronomyV2.UI.Controls.Performance.Commands;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Views;

namespace Prisarex.AstronomyV2.UI.Controls.Performance.ViewModels
{
    /// <summary>
    /// View model for the performance tab; relies on base members such as UITimer, RefreshInterval,
    /// MScope, OSstatic, IsFirstLoad and IsControlInFocus.
    /// </summary>
    public class PerformanceControlViewModel : TabContentControlViewModelBase<PerformanceModel>
    {
        /// <summary>
        /// Layout defaults shared by the CPU graph control and the memory history graph, so both
        /// grids are built with the same cell counts and margins.
        /// </summary>
        private const int MaxRowCompressionFactorDefault = 2;
        private const int ScrollPaddingDefault = 18;
        private const int DefaultHorizontalCellCountDefault = 78;
        private const int DefaultVerticalCellCountDefault = 16;
        private const int DefaultGraphMarginDefault = 2;
        private const int DefaultGraphGridMarginDefault = 2;

        /// <summary>
        /// Each collection is built on MScope in the constructor and refreshed once per
        /// ProcessDataAsync call.
        /// </summary>
        private readonly OperatingSystemDynamicCollection _osDynamicCollection;
        private readonly MemoryUsageInfoCollection _memUsageInfoCollection;
        private readonly LogicalProcessorInfoCollection _logProcInfoCollection;
        /// <summary>
        /// Bar templates looked up once in the constructor; `as` leaves a field null if the
        /// resource is missing or is not a ControlTemplate. Red replaces the normal colour once a
        /// reading passes 75 percent.
        /// </summary>
        private readonly ControlTemplate _styleStandardProgressGreen;
        private readonly ControlTemplate _styleStandardProgressRed;
        private readonly ControlTemplate _styleStandardProgressGold;
        private readonly ControlTemplate _styleStandardProgressViolet;
        private readonly ControlTemplate _styleOverlayProgressBlue;

        private string _memoryGraphGroupGoxHeader = "Memory Usage History";
        private string _cpuGraphGroupGoxHeader = "CPU Usage History";
        private Visibility _resourceMonitorVisiblility = Visibility.Collapsed;
        /// <summary>
        /// Copied into CPUGraphCtrl at construction and again by UpdateAllCPUGraphs; the plain
        /// setters below raise no notification and do not touch the graph themselves.
        /// </summary>
        private bool _showAllCPUs = true;
        private int _maxGraphsPerRow = 8;
        /// <summary>
        /// Shared state between ProcessDataAsync, which writes it, and UpdateUI, which reads it.
        /// </summary>
        private PerformanceModel _currentView;
        private ProgressMeterControl _cpuProgressMeter;
        private CPUGraphControl _cpuGraphCtrl;

        private ProgressMeterControl _memoryCommitProgressMeter;
        private ProgressMeterControl _memoryPhysicalProgressMeter;
        private HistoricGraphControl _memoryHistGraph;

        /// <summary>
        /// Assigned in the constructor to a lambda that takes the refresh interval in milliseconds.
        /// </summary>
        public Action<int> UpdateMenuSpeed { get; internal set; }

        public PerformanceModel CurrentView
        {
            get { return _currentView; }
            // The setter goes through the base SetValue with the property name, as the other bound
            // properties below do.
            set { SetValue("CurrentView", ref _currentView, ref value, null); }
        }

        public ProgressMeterControl CPUProgressMeter
        {
            get { return _cpuProgressMeter; }
            set { SetValue("CPUProgressMeter", ref _cpuProgressMeter, ref value, null); }
        }

        public CPUGraphControl CPUGraphCtrl
        {
            get { return _cpuGraphCtrl; }
            set { SetValue("CPUGraphCtrl", ref _cpuGraphCtrl, ref value, null); }
        }

        public ProgressMeterControl MemoryCommitProgressMeter
        {
            get { return _memoryCommitProgressMeter; }
            set { SetValue("MemoryCommitProgressMeter", ref _memoryCommitProgressMeter, ref value, null); }
        }

        public ProgressMeterControl MemoryPhysicalProgressMeter
        {
            get { return _memoryPhysicalProgressMeter; }
            set { SetValue("MemoryPhysicalProgressMeter", ref _memoryPhysicalProgressMeter, ref value, null); }
        }

        public HistoricGraphControl MemoryHistGraph
        {
            get { return _memoryHistGraph; }
            set { SetValue("MemoryHistGraph", ref _memoryHistGraph, ref value, null); }
        }

        public String MemoryGraphGroupGoxHeader
        {
            get { return _memoryGraphGroupGoxHeader; }
            set { SetValue("MemoryGraphGroupGoxHeader", ref _memoryGraphGroupGoxHeader, ref value, null); }
        }

        public String CPUGraphGroupGoxHeader
        {
            get { return _cpuGraphGroupGoxHeader; }
            set { SetValue("CPUGraphGroupGoxHeader", ref _cpuGraphGroupGoxHeader, ref value, null); }
        }

        public Visibility ResourceMonitorVisibility
        {
            get { return _resourceMonitorVisiblility; }
            set { SetValue("ResourceMonitorVisibility", ref _resourceMonitorVisiblility, ref value, null); }
        }

        public Boolean ShowAllCPUs
        {
            get { return _showAllCPUs; }
            // Changing this alone does not redraw anything; SetCPULayout pushes it into the graph
            // control.
            set { _showAllCPUs = value; }
        }

        public Int32 MaxGraphsPerRow
        {
            get { return _maxGraphsPerRow; }
            set { _maxGraphsPerRow = value; }
        }

        /// <summary>
        /// Built by SetCPULayoutMenuItems; each item's position in the list equals its
        /// CommandParameter, which ResetCPULayout relies on.
        /// </summary>
        public List<MenuItem> MenuCPULayout { get; set; }

        public OpenRMCommand OpenRMCmd { get; set; }
        public MenuLayoutCommand MenuLayoutCmd { get; set; }

        /// <summary>
        /// Order matters: MScope must be set before the collections are created, the templates must
        /// be loaded before the meters add their bars, and the menu list must exist before
        /// SetCPULayout indexes into it.
        /// </summary>
        public PerformanceControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            this.MScope = ms;
            this.OSstatic = osstatic;

            this._styleStandardProgressGreen = Application.Current.FindResource("StandardProgressGreen") as ControlTemplate;
            this._styleStandardProgressRed = Application.Current.FindResource("StandardProgressRed") as ControlTemplate;
            this._styleStandardProgressGold = Application.Current.FindResource("StandardProgressGold") as ControlTemplate;
            this._styleStandardProgressViolet = Application.Current.FindResource("StandardProgressViolet") as ControlTemplate;
            this._styleOverlayProgressBlue = Application.Current.FindResource("OverlayProgressBlue") as ControlTemplate;

            this.OpenRMCmd = new OpenRMCommand(this);
            this.MenuLayoutCmd = new MenuLayoutCommand(this);

            this.CPUProgressMeter = new ProgressMeterControl();
            this.MemoryCommitProgressMeter = new ProgressMeterControl();
            this.MemoryPhysicalProgressMeter = new ProgressMeterControl();
            this.MemoryHistGraph = new HistoricGraphControl();

            // Takes the current ShowAllCPUs and MaxGraphsPerRow field values (true and 8) as its
            // starting settings.
            this.CPUGraphCtrl = new CPUGraphControl()
            {
                StyleGridGraphGrid = Application.Current.FindResource("gridGraphGrid") as Style,
                StyleGraphLabel = Application.Current.FindResource("styleGraphLabel") as Style,
                StyleGraphLabelDark = Application.Current.FindResource("styleGraphLabelDark") as Style,
                ShowAllCPUs = this.ShowAllCPUs,
                MaxGraphsPerRow = this.MaxGraphsPerRow,
                MaxRowCompressionFactor = MaxRowCompressionFactorDefault,
                ScrollPadding = ScrollPaddingDefault,
                HorizontalCellCount = DefaultHorizontalCellCountDefault,
                VerticalCellCount = DefaultVerticalCellCountDefault,
                GraphLine1Color = Color.FromArgb(255, 131, 215, 223),
                GraphLine2Color = Color.FromArgb(255, 0, 215, 0),
                GraphMargin = DefaultGraphMarginDefault,
                GraphGridMargin = DefaultGraphGridMarginDefault,
                ToolTipStyle = Application.Current.FindResource("ToolTipStyle") as Style
            };

            // Runs before SetCPULayout, whose ResetCPULayout call walks MenuCPULayout.
            this.SetCPULayoutMenuItems();

            // init instrumentation here...
            if (this.UpdateMenuSpeed == null)
            {
                // Nothing has assigned UpdateMenuSpeed at this point, so this lambda is always
                // installed here.
                this.UpdateMenuSpeed = speed =>
                {
                    this.RefreshInterval = speed;
                    base.UITimer.Interval = TimeSpan.FromMilliseconds(speed);
                    // A speed of 0 stops the timer; for example 2000 gives a 2 second interval
                    // with the timer enabled.
                    base.UITimer.IsEnabled = (speed != 0);
                };
            }

            // init operating system instrumentation here...
            this._osDynamicCollection = new OperatingSystemDynamicCollection(this.MScope);
            // All three collections query through the same management scope.
            this._memUsageInfoCollection = new MemoryUsageInfoCollection(this.MScope);
            this._logProcInfoCollection = new LogicalProcessorInfoCollection(this.MScope);

            // Assigned to the field directly, so no change notification is raised for this first
            // model.
            this._currentView = new PerformanceModel();

            // init graph controls here...
            this.BuilCPUGraphControl();
            // Configures the two memory meters and the history graph along with its two named data
            // series.
            this.BuildAllMemoryHistGraphs();

            // init cpu grid layout
            this.SetCPULayout(1, true, 1);

            // determine if resource monitor is available on this machine...
            this.SetResourceMonitor();
        }

        /// <summary>
        /// Pushes the latest _currentView values into the controls. The first call clears
        /// IsFirstLoad and raises OnFirstLoadCompleted, so the later `IsControlInFocus ||
        /// IsFirstLoad` checks in that same call depend on focus alone.
        /// </summary>
        public override void UpdateUI(object state)
        {
            if (IsFirstLoad)
            {
                // otherwise, this event keeps firing!
                try
                {
                    IsFirstLoad = false;
                }
                catch
                {
                }

                OnFirstLoadCompleted(this, null);
            }

            // dt labels graph data points with month/day/year, a 24-hour time and an AM/PM
            // designator; dt2 is the longer form shown in tooltips.
            var dt = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:tt");
            var dt2 = DateTime.Now.ToLongDateString() + ", " + DateTime.Now.ToLongTimeString();

            int rInterval = 1;
            if (UITimer != null)
            {
                // Rounds the timer interval up to whole seconds for the headers: 500 ms shows 1,
                // 1500 ms shows 2, and a zero interval shows 0. Stays 1 when there is no timer.
                rInterval = Convert.ToInt32(Math.Ceiling(UITimer.Interval.TotalSeconds));
            }

            if (IsControlInFocus || IsFirstLoad)
            {
                // The aggregate entry that ProcessDataAsync fills from the last processor row.
                var lpm = _currentView.AllProcessors;

                if (lpm != null)
                    {
                    CPUProgressMeter.Update("Processor Time", lpm.PercentProcessorTime);

                    // Above 75 percent the bar turns red; for example 80.5 is red and 75 stays
                    // green.
                    var c = (lpm.PercentProcessorTime > 75) ? _styleStandardProgressRed : _styleStandardProgressGreen;
                    CPUProgressMeter.UpdateTemplate("Processor Time", c);
                    CPUProgressMeter.UpdateDisplayText(lpm.PercentProcessorTimeFormatted + "%");
                    CPUProgressMeter.Update("Privileged Time", lpm.PercentPrivilegedTime);
                    var ps = "Current Reading (All CPU's):\n(" + dt2 + ")\n\nPercent Processor Time:  " + lpm.PercentProcessorTimeFormatted + "%\nPercent Privileged Time:  " + lpm.PercentPrivilegedTimeFormatted + "%";
                    CPUProgressMeter.UpdateTooltipContent(ps);
                    this.CPUGraphGroupGoxHeader = "CPU Usage History (Refresh interval: " + rInterval + " second(s))";
                }
            }

            // Runs on every call, even out of focus, and passes the focus flag on to the control.
            this.CPUGraphCtrl.Update(_currentView.AllProcessors, _currentView.LogicalProcessors, IsControlInFocus);

            if (IsControlInFocus || IsFirstLoad)
            {
                MemoryCommitProgressMeter.Update("Commit Charge", _currentView.CommittedBytesUsedPercent);
                MemoryCommitProgressMeter.UpdateDisplayText(_currentView.CommittedBytesUsed);

                // Same 75 percent threshold, with gold as the normal colour.
                var cc = (_currentView.CommittedBytesUsedPercent > 75) ? _styleStandardProgressRed : _styleStandardProgressGold;
                MemoryCommitProgressMeter.UpdateTemplate("Commit Charge", cc);
                MemoryCommitProgressMeter.UpdateTooltipContent("Current Reading (Commit Charge):\n(" + dt2 + ")\n\n" + _currentView.CommittedBytesFormatted + " (" + _currentView.CommittedBytesUsedPercent.ToString("0.0") + "%)");

                MemoryPhysicalProgressMeter.Update("Phy. Memory", _currentView.PhysicalMemoryUsedPercent);
                MemoryPhysicalProgressMeter.UpdateDisplayText(_currentView.PhysicalMemoryUsed);

                var pm = (_currentView.PhysicalMemoryUsedPercent > 75) ? _styleStandardProgressRed : _styleStandardProgressViolet;
                MemoryPhysicalProgressMeter.UpdateTemplate("Phy. Memory", pm);
                MemoryPhysicalProgressMeter.UpdateTooltipContent("Current Reading (Physical Memory):\n(" + dt2 + ")\n\n" + _currentView.PhysicalMemoryFormatted + " (" + _currentView.PhysicalMemoryUsedPercent.ToString("0.0") + "%)");
            }

            // Both series are fed on every call, even out of focus, so the history keeps growing.
            // The physical series uses the percent of the commit limit, so both lines share the
            // commit limit as their denominator.
            MemoryHistGraph.UpdateDataMap("Commit Charge", new Prisarex.UI.Graphs.DataPoint(dt, (double)_currentView.CommittedBytes, _currentView.CommittedBytesUsedPercent));
            MemoryHistGraph.UpdateDataMap("Physical Memory", new Prisarex.UI.Graphs.DataPoint(dt, (double)_currentView.PhysicalMemory, _currentView.PhysicalMemoryUsedPercentOfCommit));

            if (IsControlInFocus || IsFirstLoad)
            {
                MemoryHistGraph.HeaderTitle = "Memory Usage History (Refresh interval: " + rInterval + " second(s))";
                // A padding of 1 is used while updating; the Loaded handler puts back
                // ScrollPaddingDefault.
                MemoryHistGraph.ScrollPadding = 1;
                MemoryHistGraph.UpdateGraph(null);
                var s = "Current Reading (All Memory):\n(" + dt2 + ")\n\nCommit Charge:    " + _currentView.CommittedBytesFormatted + " (" + _currentView.CommittedBytesUsedPercent.ToString("0.0") + "%)\nPhysical Memory:  " + _currentView.PhysicalMemoryFormatted + " (" + _currentView.PhysicalMemoryUsedPercent.ToString("0.0") + "%)";
                MemoryHistGraph.UpdateTooltipContent(s);
                // Showing the graph and hiding the message undoes what HideAllGraphs did after a
                // resize.
                MemoryHistGraph.ShowGraph();
                MemoryHistGraph.HideRenderingMessage();
            }

            base.UpdateUI(null);

            // Raised after the base update, once every control has its new values.
            OnUpdated(this, null);
        }

        /// <summary>
        /// Refreshes the WMI collections and recalculates _currentView. Any exception, such as an
        /// empty Data list, ends the work at that point, keeps the values already written, and is
        /// swallowed. The Action passed in state still runs afterwards.
        /// </summary>
        public override void ProcessDataAsync(object state)
        {
            try
            {
                // update os dynamic info
                this._osDynamicCollection.Refresh();
                // Only the first row of each OS and memory collection is used.
                var osDynData = this._osDynamicCollection.Data[0];

                // update memory total bytes
                this._memUsageInfoCollection.Refresh();
                var memUseData = this._memUsageInfoCollection.Data[0];

                // update CPU's here...
                this._logProcInfoCollection.Refresh();
                var lpic = this._logProcInfoCollection.Data;

                // Passed to the privileged and user time calculations but not to the processor
                // time calculation.
                Int32 lprocCount = App.GlobalVars.LogicalProcessorCount;

                // update individual processor calculations
                for (Int32 i = 0; i < lpic.Count; i++)
                {
                    // Every row except the last is a single processor, matched to an existing
                    // model by Name; the last row always updates AllProcessors. With four
                    // processors and five rows, indexes 0 to 3 are per-CPU and index 4 is the
                    // aggregate.
                    var processorData = lpic[i];

                    // allocate new processor information to hold calculations
                    // for cases where a processor was added to the group;
                    // otherwise, use the first element of the processor
                    // info list
                    var lpm = new LogicalProcessorModel();
                    // A name not yet seen gets a fresh model with zero raw values and timestamp,
                    // which the first calculation uses as its previous sample.
                    if (i < lpic.Count - 1)
                    {
                        var pl = _currentView.LogicalProcessors.Where(p => p.Name == processorData.Name).ToList();
                        if (pl.Any())
                        {
                            lpm = pl[0];
                        }
                        else
                        {
                            _currentView.LogicalProcessors.Add(lpm);
                        }
                    }
                    else
                    {
                        lpm = _currentView.AllProcessors;
                    }

                    // Each percentage is computed from the change between this sample's counter
                    // and timestamp and the values stored on the model last time. The raw values
                    // and timestamp must therefore be overwritten only after all three
                    // calculations; updating them first would make the change zero.
                    lpm.PercentPrivilegedTime = MSPerformanceAlgorithms.CalculatePerf100NsecTimer(processorData.PercentPrivilegedTime, processorData.TimestampSys100Ns, lpm.PercentPrivilegedTimeRaw, lpm.TimestampSys100Ns, lprocCount);
                    // Banker's rounding to FloatingPoint digits; with 2 digits, 0.125 becomes
                    // 0.12.
                    lpm.PercentPrivilegedTime = Math.Round(lpm.PercentPrivilegedTime, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven);
                    lpm.PercentPrivilegedTimeFormatted = Helpers.StringHelper.FormatPrecision(lpm.PercentPrivilegedTime, App.GlobalVars.FloatingPoint);

                    lpm.PercentUserTime = MSPerformanceAlgorithms.CalculatePerf100NsecTimer(processorData.PercentUserTime, processorData.TimestampSys100Ns, lpm.PercentUserTimeRaw, lpm.TimestampSys100Ns, lprocCount);
                    lpm.PercentUserTime = Math.Round(lpm.PercentUserTime, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven);
                    lpm.PercentUserTimeFormatted = Helpers.StringHelper.FormatPrecision(lpm.PercentUserTime, App.GlobalVars.FloatingPoint);

                    // Uses the inverse timer calculation, with no processor count.
                    lpm.PercentProcessorTime = MSPerformanceAlgorithms.CalculatePerf100NsecTimerInv(processorData.PercentProcessorTime, processorData.TimestampSys100Ns, lpm.PercentProcessorTimeRaw, lpm.TimestampSys100Ns);
                    lpm.PercentProcessorTime = Math.Round(lpm.PercentProcessorTime, App.GlobalVars.FloatingPoint, MidpointRounding.ToEven);
                    lpm.PercentProcessorTimeFormatted = Helpers.StringHelper.FormatPrecision(lpm.PercentProcessorTime, App.GlobalVars.FloatingPoint);

                    lpm.PercentPrivilegedTimeRaw = processorData.PercentPrivilegedTime;
                    lpm.PercentUserTimeRaw = processorData.PercentUserTime;
                    lpm.PercentProcessorTimeRaw = processorData.PercentProcessorTime;

                    // Idle and interrupt times are copied as reported, with no change-based
                    // calculation.
                    lpm.PercentIdleTime = processorData.PercentIdleTime;
                    lpm.PercentInterruptTime = processorData.PercentInterruptTime;

                    lpm.TimestampSys100Ns = processorData.TimestampSys100Ns;
                    lpm.Name = processorData.Name;
                }

                // update memory commit charge values here...
                var committedLimit = memUseData.CommitLimit;
                // A commit limit of 0 or less gives "(none)" and 0 percent instead of a division.
                this._currentView.CommittedBytesFormatted = (committedLimit > 0) ? Helpers.StringHelper.ConvertToFriendlyRatioView(memUseData.CommittedBytes, committedLimit) : "(none)";
                // Always formats in the InGb unit, unlike the pool and cache values below, which
                // use App.GlobalVars.MemUnits.
                this._currentView.CommittedBytesUsed = Helpers.StringHelper.FormatUnitValue(memUseData.CommittedBytes, Enums.Units.InGb, 2, 1000000000000.0d, true);
                // The value is multiplied by 100 as a long before the double division; for example
                // 8,000,000,000 committed bytes against a 16,000,000,000 limit gives 50.
                this._currentView.CommittedBytesUsedPercent = (committedLimit > 0) ? ((double)(100L * memUseData.CommittedBytes) / (double)committedLimit) : 0;
                this._currentView.CommittedBytes = memUseData.CommittedBytes;

                // update physical memory values here...
                // (remember, these values are coded in this way to remain consistent with the OperatingSystemDynamicView values)
                // (check that class for more variables)
                var freePhyMemBytes = osDynData.FreePhysicalMemory * 1024L;
                var totalPhyMemBytes = OSstatic.TotalPhysicalMemory * 1024L;
                var usedPhyMemBytes = totalPhyMemBytes - freePhyMemBytes;

                this._currentView.PhysicalMemoryFormatted = Helpers.StringHelper.ConvertToFriendlyRatioView(usedPhyMemBytes, totalPhyMemBytes);
                this._currentView.PhysicalMemoryUsed = Helpers.StringHelper.FormatUnitValue(usedPhyMemBytes, Enums.Units.InGb, 2, 1000000000000.0d, true);

                // The percentage of installed memory that is in use.
                this._currentView.PhysicalMemoryUsedPercent = (double)(100L * usedPhyMemBytes) / (double)totalPhyMemBytes;
                // Used physical memory as a share of the commit limit, for the history graph; for
                // example 8 GB used against a 24 GB limit gives about 33.3.
                this._currentView.PhysicalMemoryUsedPercentOfCommit = (committedLimit > 0) ? ((double)(100L * usedPhyMemBytes) / (double)committedLimit) : 0;
                this._currentView.PhysicalMemory = usedPhyMemBytes;

                // The detail fields below refresh only while the tab has focus; out of focus they
                // keep their last values.
                if (IsControlInFocus || IsFirstLoad)
                {
                    // update last boot time values here...
                    var lbTime = DateTime.Now - OSstatic.LastBootTime;
                    this._currentView.LastBootTime = lbTime;
                    this._currentView.LastBootTimeFormatted = lbTime.Days.ToString("00") + ":" + lbTime.Hours.ToString("00") + ":" + lbTime.Minutes.ToString("00") + ":" + lbTime.Seconds.ToString("00");

                    // update process count
                    this._currentView.NumberOfProcesses = App.GlobalVars.NumberOfProcesses;
                    this._currentView.NumberOfProcessesFormatted = App.GlobalVars.NumberOfProcesses.ToString();
                    this._currentView.TotalHandles = App.GlobalVars.TotalHandles;
                    // Adds group separators for the current culture, for example 123456 as
                    // "123,456".
                    this._currentView.TotalHandlesFormatted = App.GlobalVars.TotalHandles.ToString("#,##0");
                    this._currentView.TotalThreads = App.GlobalVars.TotalThreads;
                    this._currentView.TotalThreadsFormatted = App.GlobalVars.TotalThreads.ToString("#,##0");

                    // update paged pool value
                    this._currentView.PoolPagedBytesFormatted = Helpers.StringHelper.FormatUnitValue(memUseData.PoolPagedBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    this._currentView.PoolPagedBytes = memUseData.PoolPagedBytes;

                    // update paged pool resident value
                    this._currentView.PoolPagedResidentBytesFormatted = Helpers.StringHelper.FormatUnitValue(memUseData.PoolPagedResidentBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    this._currentView.PoolPagedResidentBytes = memUseData.PoolPagedResidentBytes;

                    // update non-paged pool value
                    this._currentView.PoolNonpagedBytesFormatted = Helpers.StringHelper.FormatUnitValue(memUseData.PoolNonpagedBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    this._currentView.PoolNonpagedBytes = memUseData.PoolNonpagedBytes;

                    // update system cache value
                    this._currentView.CacheBytesFormatted = Helpers.StringHelper.ConvertToFriendlyRatioView(memUseData.CacheBytes, memUseData.CacheBytesPeak);
                    this._currentView.CacheBytes = memUseData.CacheBytes;

                    // update system cache resident byte value
                    this._currentView.SystemCacheResidentBytesFormatted = Helpers.StringHelper.FormatUnitValue(memUseData.SystemCacheResidentBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    this._currentView.SystemCacheResidentBytes = memUseData.SystemCacheResidentBytes;

                    // update system code resident byte value
                    this._currentView.SystemCodeResidentBytesFormatted = Helpers.StringHelper.FormatUnitValue(memUseData.SystemCodeResidentBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    this._currentView.SystemCodeResidentBytes = memUseData.SystemCodeResidentBytes;

                    // update system driver resident byte value
                    this._currentView.SystemDriverResidentBytesFormatted = Helpers.StringHelper.FormatUnitValue(memUseData.SystemDriverResidentBytes, App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);
                    this._currentView.SystemDriverResidentBytes = memUseData.SystemDriverResidentBytes;

                    this._currentView.TimestampSys100Ns = memUseData.TimestampSys100Ns;
                }
            }
            catch
            {
            }

            // Runs after the work whether it succeeded or not, on the thread that called this
            // method.
            var callback = state as Action;
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Hides the graphs and shows a placeholder message; the next in-focus UpdateUI shows the
        /// memory graph again.
        /// </summary>
        public void HideAllGraphs()
        {
            this.CPUGraphCtrl.HideAllGraphs();
            this.MemoryHistGraph.HideGraph();
            this.MemoryHistGraph.ShowRenderingMessage("Rendering Graph...");
        }

        /// <summary>
        /// Starts resmon.exe from the system directory, or shows a message box when the file is not
        /// there.
        /// </summary>
        public void OpenResourceMonitor()
        {
            var ps = Environment.SystemDirectory + "\\resmon.exe";
            if (System.IO.File.Exists(ps))
            {
                Process.Start(new ProcessStartInfo(ps));
            }
            else
            {
                MessageBox.Show("There was a problem executing this path:\n\n" + "The path to the Resource Monitor does not exist!\n", "Not going to happen", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Shows the Resource Monitor entry only when the preferred machine is this one
        /// ("localhost", "." or this machine's name, compared case-sensitively) and resmon.exe
        /// exists locally.
        /// </summary>
        private void SetResourceMonitor()
        {
            var rmVis = Visibility.Collapsed;
            var ps = App.GlobalVars.PreferredMachineName;
            if (ps == "localhost" || ps == "." || ps == Environment.MachineName)
            {
                if (System.IO.File.Exists(Environment.SystemDirectory + "\\resmon.exe"))
                {
                    rmVis = Visibility.Visible;
                }
            }
            ResourceMonitorVisibility = rmVis;
        }

        /// <summary>
        /// The bar names added here are the keys that UpdateUI later uses with Update and
        /// UpdateTemplate, and all bars must be added before BuildUI.
        /// </summary>
        private void BuilCPUGraphControl()
        {
            var pm = this.CPUProgressMeter;

            pm.HeaderTitle = "CPU Usage";
            pm.InitialText = "0 %";
            pm.Width = 106;
            // NaN is the WPF value for automatic sizing.
            pm.Height = Double.NaN;
            pm.Add("Processor Time", 40, Double.NaN, 0, this._styleStandardProgressGreen);
            pm.Add("Privileged Time", 40, Double.NaN, 0, this._styleOverlayProgressBlue);
            pm.BuildUI();

            this.CPUGraphCtrl.BuildCPUGraphs();
        }

        /// <summary>
        /// Pushes the layout settings into the graph control only while in focus; otherwise the new
        /// values stay on this view model alone.
        /// </summary>
        private void UpdateAllCPUGraphs()
        {
            if (IsControlInFocus)
            {
                this.CPUGraphCtrl.HideAllGraphs();
                this.CPUGraphCtrl.ShowAllCPUs = this.ShowAllCPUs;
                this.CPUGraphCtrl.MaxGraphsPerRow = this.MaxGraphsPerRow;
                this.CPUGraphCtrl.ResetGridLayout();
            }
        }

        /// <summary>
        /// Builds both memory meters and the history graph. The data map names "Commit Charge" and
        /// "Physical Memory" must match the keys that UpdateUI passes to UpdateDataMap, and they
        /// are added after Build.
        /// </summary>
        private void BuildAllMemoryHistGraphs()
        {
            var cpm = this.MemoryCommitProgressMeter;
            cpm.HeaderTitle = "Commit Charge";
            cpm.InitialText = "0 GB";
            cpm.Width = 106;
            cpm.Height = Double.NaN;
            cpm.Add("Commit Charge", 40, Double.NaN, 0, this._styleStandardProgressGold);
            cpm.BuildUI();

            var ppm = this.MemoryPhysicalProgressMeter;
            ppm.HeaderTitle = "Phy. Memory";
            ppm.InitialText = "0 GB";
            ppm.Width = 106;
            ppm.Height = Double.NaN;
            ppm.Add("Phy. Memory", 40, Double.NaN, 0, this._styleStandardProgressViolet);
            ppm.BuildUI();

            var hg = this.MemoryHistGraph;
            hg.HeaderTitle = "Memory Usage History";
            hg.MaxRowCompressionFactor = MaxRowCompressionFactorDefault;
            hg.ScrollPadding = ScrollPaddingDefault;
            hg.HorizontalCellCount = DefaultHorizontalCellCountDefault;
            hg.VerticalCellCount = DefaultVerticalCellCountDefault;
            hg.GraphMargin = DefaultGraphMarginDefault;
            hg.GraphGridMargin = DefaultGraphGridMarginDefault;
            hg.Build();

            hg.AddDataMap("Commit Charge", "Timestamp", "Total Bytes/s", Color.FromArgb(255, 255, 204, 0), 2);
            hg.AddDataMap("Physical Memory", "Timestamp", "Total Bytes/s", Color.FromArgb(255, 234, 0, 255), 1.4);
        }

        /// <summary>
        /// Redraws both graphs from the data already held when the view loads, and puts back the
        /// scroll padding that UpdateUI lowers.
        /// </summary>
        public void PerformanceControlBaseLoaded(Object sender, RoutedEventArgs e)
        {
            this.CPUGraphCtrl.Update(_currentView.AllProcessors, _currentView.LogicalProcessors, IsControlInFocus);
            this.MemoryHistGraph.ScrollPadding = ScrollPaddingDefault;
            this.MemoryHistGraph.UpdateGraph(null);
        }
        /// <summary>
        /// Each resize hides the graphs until the next in-focus UpdateUI shows the memory graph
        /// again.
        /// </summary>
        public void PerformanceControlBaseSizeChanged(Object sender, SizeChangedEventArgs e)
        {
            this.HideAllGraphs();
        }

        /// <summary>
        /// Stores the layout settings, applies them to the graph control, then marks the menu item
        /// at index viewNum as the current choice.
        /// </summary>
        public void SetCPULayout(Int32 viewNum, Boolean showAllCPUs, Int32 maxGraphsPerRow)
        {
            this.ShowAllCPUs = showAllCPUs;
            this.MaxGraphsPerRow = maxGraphsPerRow;
            this.UpdateAllCPUGraphs();
            this.ResetCPULayout(viewNum);
        }

        /// <summary>
        /// Six items carry CommandParameter values 0 to 5, matching their list positions. The
        /// shared binding has no Source, so each item resolves MenuLayoutCmd against its own
        /// DataContext.
        /// </summary>
        private void SetCPULayoutMenuItems()
        {
            var cbind = new Binding { Path = new PropertyPath("MenuLayoutCmd"), Mode = BindingMode.OneWay };
            this.MenuCPULayout = new List<MenuItem>();
            var mi = new MenuItem { Header = "All CPU's in 1 Graph", IsCheckable = false, IsEnabled = true, CommandParameter = 0 };
            mi.SetBinding(MenuItem.CommandProperty, cbind);
            this.MenuCPULayout.Add(mi);
            mi = new MenuItem { Header = "All CPU's in 1 Row (Max of 8)", IsCheckable = false, IsEnabled = true, CommandParameter = 1 };
            mi.SetBinding(MenuItem.CommandProperty, cbind);
            this.MenuCPULayout.Add(mi);
            mi = new MenuItem { Header = "1 CPU Per Row", IsCheckable = false, IsEnabled = true, CommandParameter = 2 };
            mi.SetBinding(MenuItem.CommandProperty, cbind);
            this.MenuCPULayout.Add(mi);
            mi = new MenuItem { Header = "2 CPU's Per Row", IsCheckable = false, IsEnabled = true, CommandParameter = 3 };
            mi.SetBinding(MenuItem.CommandProperty, cbind);
            this.MenuCPULayout.Add(mi);
            mi = new MenuItem { Header = "4 CPU's Per Row", IsCheckable = false, IsEnabled = true, CommandParameter = 4 };
            mi.SetBinding(MenuItem.CommandProperty, cbind);
            this.MenuCPULayout.Add(mi);
            mi = new MenuItem { Header = "8 CPU's Per Row", IsCheckable = false, IsEnabled = true, CommandParameter = 5 };
            mi.SetBinding(MenuItem.CommandProperty, cbind);
            this.MenuCPULayout.Add(mi);
        }

        /// <summary>
        /// Marks the chosen item as checked and disabled and all others as unchecked and enabled;
        /// for example, itemNum 3 checks the "2 CPU's Per Row" item. An index outside 0 to 5 leaves
        /// every item unchecked and enabled.
        /// </summary>
        private void ResetCPULayout(Int32 itemNum)
        {
            for (int i = 0; i < this.MenuCPULayout.Count; i++)
            {
                var val = (i != itemNum);
                var ci = this.MenuCPULayout[i];
                ci.IsChecked = !val;
                ci.IsEnabled = val;
            }
        }
    }
}
