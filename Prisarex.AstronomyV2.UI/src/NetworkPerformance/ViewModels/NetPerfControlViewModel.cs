/*
 * Collects per-adapter network data through WMI-backed collections and turns it into table rows, a
 * usage meter and history graphs for a network performance tab. ProcessDataAsync refreshes the
 * adapter, configuration and statistic collections, matches them per adapter, and updates or
 * creates one NetPerfModel per interface index in PrimaryViewItems. It derives each rate from the
 * difference between a new counter reading and the previous one kept on the row. UpdateUI then
 * feeds every row's total byte rate into that row's own lazily built HistoricGraphControl, picks
 * an initial selection on first load, and refreshes the meter and the selected graph while the
 * control is in focus. SelectGraph places the selected adapter's graph into
 * MemoryHistGraphPlaceHolder, and UpdateMenuSpeed retunes the UI timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Views;
using Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Controllers;
using Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI;
using Prisarex.AstronomyV2.WMI.Hardware;
using Prisarex.AstronomyV2.WMI.OperatingSystem;

namespace Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.ViewModels
{
    /// <summary>
    /// The rows in PrimaryViewItems persist across passes, so each row keeps the previous raw
    /// counters and timestamp that the next rate calculation needs.
    /// </summary>
    public class NetPerfControlViewModel : TabContentControlViewModelBase<NetPerfModel>
    {
        /// <summary>
        /// While in focus, the adapter and configuration collections are reloaded only when
        /// _refreshCounter is a multiple of this value; statistics are reloaded on every pass.
        /// </summary>
        private const int ConstantRefreshInterval = 5;
        /// <summary>
        /// Default grid size for each adapter's history graph. SetGraphScaling also uses the
        /// horizontal count to decide how many recent points set the Y scale (78 + 2 = 80).
        /// </summary>
        private const int DefaultHorizontalCellCount = 78;
        private const int DefaultVerticalCellCount = 16;
        private const int DefaultGraphMargin = 2;
        private const int DefaultGraphGridMargin = 2;
        /// <summary>
        /// ProcessDataAsync joins these three collections: configuration entries by InterfaceIndex,
        /// and statistics by adapter name after normalization.
        /// </summary>
        private readonly NetworkAdapterInfoCollection _netAdapterInfoCollection;
        private readonly NetworkAdapterConfigInfoCollection _netAdapterConfigInfoCollection;
        private readonly NetworkStatisticInfoCollection _netStatisticInfoCollection;
        /// <summary>
        /// Counts processed adapters, not passes, and is read at the start of each pass. With two
        /// adapters the start values run 0, 2, 4, 6, 8, 10, so the periodic reload happens on the
        /// first and sixth passes.
        /// </summary>
        private long _refreshCounter;
        /// <summary>
        /// Resolved once in the constructor. UpdateUI uses the red template above 75% and the gold
        /// one otherwise.
        /// </summary>
        private readonly ControlTemplate _styleStandardProgressRed;
        private readonly ControlTemplate _styleStandardProgressGold;
        private ProgressMeterControl _prgNetworkMeter;
        private Grid _memoryHistGraphPlaceHolder;
        /// <summary>
        /// _maxDataPointYValue holds the highest recent utilization percent found by
        /// SetGraphScaling. _maxYValue holds the rounded-up axis ceiling that
        /// EvaluateMaximumYScaling derives from it. Both start at 100 until the first scaling pass.
        /// </summary>
        private double _maxYValue = 100;
        private double _maxDataPointYValue = 100;
        public bool ShowAllCPUs { get; set; }
        public int MaxGraphsPerRow { get; set; }

        /// <summary>
        /// The setter hands the property name and the backing field by reference to the base
        /// SetValue.
        /// </summary>
        public ProgressMeterControl PrgNetworkMeter
        {
            get
            {
                return _prgNetworkMeter;
            }
            set
            {
                SetValue(nameof(PrgNetworkMeter), ref _prgNetworkMeter, ref value);
            }
        }

        /// <summary>
        /// SelectGraph clears this panel and adds exactly one graph, so it never holds more than
        /// the selected adapter's graph.
        /// </summary>
        public Grid MemoryHistGraphPlaceHolder
        {
            get
            {
                return _memoryHistGraphPlaceHolder;
            }
            set
            {
                SetValue(nameof(MemoryHistGraphPlaceHolder), ref _memoryHistGraphPlaceHolder, ref value);
            }
        }

        /// <summary>
        /// Takes an interval in milliseconds, stores it in RefreshInterval and applies it to the UI
        /// timer. A value of 0 disables the timer, so 2000 gives a two-second tick while 0 stops
        /// updates.
        /// </summary>
        public Action<int> UpdateMenuSpeed { get; internal set; }

        /// <summary>
        /// The order matters: the gold template and the meter must exist before BuildMeters runs at
        /// the end, because it builds the meter's segment with that template. FindResource throws
        /// when a key is missing, while the as cast yields null if the resource is not a
        /// ControlTemplate.
        /// </summary>
        public NetPerfControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            MScope = ms;
            OSstatic = osstatic;
            ShowAllCPUs = true;
            MaxGraphsPerRow = 8;
            _styleStandardProgressRed = Application.Current.FindResource("StandardProgressRed") as ControlTemplate;
            _styleStandardProgressGold = Application.Current.FindResource("StandardProgressGold") as ControlTemplate;
            PrgNetworkMeter = new ProgressMeterControl();
            MemoryHistGraphPlaceHolder = new Grid();

            UpdateMenuSpeed = speed =>
            {
                RefreshInterval = speed;
                UITimer.Interval = TimeSpan.FromMilliseconds(speed);
                UITimer.IsEnabled = (speed != 0);
            };
            
            // The three collections are created once here and only refreshed afterwards, in
            // ProcessDataAsync.
            _netAdapterInfoCollection = new NetworkAdapterInfoCollection(MScope, OSstatic.Version);
            _netAdapterConfigInfoCollection = new NetworkAdapterConfigInfoCollection(MScope);
            _netStatisticInfoCollection = new NetworkStatisticInfoCollection(MScope, "");
            BuildMeters();
        }

        /// <summary>
        /// Does nothing until PrimaryViewItems has at least one row.
        /// </summary>
        public override void UpdateUI(object state)
        {
            if (PrimaryViewItems == null || !PrimaryViewItems.Any())
                return;

            // dateTime becomes the X label of each new data point, and readingTime is the longer
            // form shown in tooltips. Each reads the clock separately, so the two can straddle a
            // second boundary.
            var dateTime = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:tt");
            var readingTime = DateTime.Now.ToLongDateString() + ", " + DateTime.Now.ToLongTimeString();

            // Every adapter receives a point on each tick, even when it is not selected, so
            // switching adapters shows an already filled history. A graph is built the first time
            // its row is seen, with the interface index as its ID, which SelectGraph later
            // matches.
            foreach (var nic in PrimaryViewItems)
            {
                if (nic.Graph == null)
                {
                    nic.Graph = BuildNetworkGraph(nic.InterfaceIndex);
                }

                // This series name must match the one registered in BuildNetworkGraph and the one
                // read in SetGraphScaling.
                nic.Graph.UpdateDataMap("Network Statistics", new Prisarex.UI.Graphs.DataPoint(dateTime, nic.BytesTotalPerSecCalculated, nic.UtilizationPercentage, DateTime.Now));
            }

            // Prefers the first row whose Utilization is not the -1 marker, falling back to the
            // first row; ProcessDataAsync writes -1 for adapters without statistics or a matching
            // status. If an exception occurs before IsFirstLoad is cleared, the flag stays true
            // and selection is retried on the next tick. OnFirstLoadCompleted fires on every
            // attempt.
            if (IsFirstLoad)
            {
                try
                {
                    var netPerfModel = PrimaryViewItems.FirstOrDefault(x => !x.Utilization.Equals(-1));
                    CurrentViewItem = netPerfModel ?? PrimaryViewItems[0];
                    SelectGraph(CurrentViewItem.Graph.ID);
                    IsFirstLoad = false;
                    OnFirstLoad(this, null);
                }
                catch { }
                OnFirstLoadCompleted(this, null);
            }

            // The meter and graph update only while the tab is in focus, a row is selected and a
            // link speed is known. Inside, they update only for connection status 2 or 9, the same
            // statuses ProcessDataAsync requires before it computes rates.
            if (IsControlInFocus && CurrentViewItem != null && CurrentViewItem.SpeedFormatted != "(none)")
            {
                if (CurrentViewItem.NetConnectionStatusRaw == 2 || CurrentViewItem.NetConnectionStatusRaw == 9)
                {
                    string tipMsg = ("Current Reading (" + CurrentViewItem.Name + "):\n(" + readingTime + ")\n\n" +
                                    "Utilized:    " + CurrentViewItem.UtilizationRatio + " (" + CurrentViewItem.UtilizationPercentageFormatted + ")\n");

                    PrgNetworkMeter.Update("Network Usage", CurrentViewItem.UtilizationPercentage);
                    PrgNetworkMeter.UpdateDisplayText(CurrentViewItem.UtilizationPercentageFormatted);
                    // Example: 80.4 is above 75, so the red template is applied; exactly 75.0
                    // stays gold.
                    var template = CurrentViewItem.UtilizationPercentage > 75 ? _styleStandardProgressRed : _styleStandardProgressGold;
                    PrgNetworkMeter.UpdateTemplate("Network Usage", template);
                    PrgNetworkMeter.UpdateTooltipContent(tipMsg);

                    // The Y ceiling is recomputed from recent points before each redraw, so the
                    // axis shrinks again when traffic drops.
                    SetGraphScaling();
                    CurrentViewItem.Graph.MaxY = _maxYValue;
                    if (UITimer != null)
                    {
                        // Rounded up to whole seconds, so a 1500 ms interval shows as 2 and a 500
                        // ms interval as 1.
                        var refreshInterval = Convert.ToInt32(Math.Ceiling(UITimer.Interval.TotalSeconds));
                        CurrentViewItem.Graph.HeaderTitle = "Network Usage History (Refresh interval: " + refreshInterval + " second(s))";
                    }

                    // ShowGraph and HideRenderingMessage undo the hidden state and message set by
                    // SelectGraph or NetworkPerformanceControlSizeChanged.
                    CurrentViewItem.Graph.UpdateGraph();
                    CurrentViewItem.Graph.UpdateTooltipContent(tipMsg);
                    CurrentViewItem.Graph.ShowGraph();
                    CurrentViewItem.Graph.HideRenderingMessage();

                    // The ping time is copied from the global state, not measured here.
                    CurrentViewItem.PingTime = App.GlobalVars.PingTime;
                }
            }
            
            // Reached on every tick that passed the empty check, whether or not the control is in
            // focus.
            base.UpdateUI(null);

            OnUpdated(this, null);
        }

        /// <summary>
        /// state must carry an Action, which is invoked at the very end, even after the outer catch
        /// has swallowed an exception. An exception inside the loop ends the pass, so the remaining
        /// adapters keep their values from the previous pass.
        /// </summary>
        public override void ProcessDataAsync(object state)
        {
            // Restarts at 0 and ends as the number of adapters that reached the end of the loop
            // body in this pass.
            RecordCount = 0;
            try
            {
                // && binds tighter than ||, so this reads as (in focus and counter a multiple of
                // 5) or first load. Adapter and configuration lists are therefore reloaded on the
                // first pass and afterwards only periodically while in focus.
                if (IsControlInFocus && _refreshCounter % ConstantRefreshInterval == 0 || IsFirstLoad)
                {
                    _netAdapterInfoCollection.Refresh();
                    _netAdapterConfigInfoCollection.Refresh();
                }

                _netStatisticInfoCollection.Refresh();
                var netStates = _netStatisticInfoCollection.Data;

                foreach (NetworkAdapterInfo curNetAdapter in _netAdapterInfoCollection.Data)
                {

                    #region Set Constants
                    // An adapter without a configuration entry gets a default object, so later
                    // reads still have an object to read from. When several entries share the
                    // interface index, the first one wins.
                    NetworkAdapterConfigurationInfo curNetAdapterConfigInfo = new NetworkAdapterConfigurationInfo();
                    List<NetworkAdapterConfigurationInfo> netAdapterConfigList = _netAdapterConfigInfoCollection.Data
                        .Where(p => p.InterfaceIndex == curNetAdapter.InterfaceIndex).ToList();
                    if (netAdapterConfigList.Any())
                        curNetAdapterConfigInfo = netAdapterConfigList[0];

                    // Rows are keyed by InterfaceIndex. An existing row is reused so its stored
                    // counters carry over; otherwise a new row is added with the adapter name, or
                    // {Unknown} when that name is empty.
                    int curInt = curNetAdapter.InterfaceIndex;
                    var netPerfItem = new NetPerfModel();
                    var netPerfItemList = PrimaryViewItems.Where(t => t.InterfaceIndex == curInt).ToList();
                    if (!netPerfItemList.Any())
                    {
                        netPerfItem.InterfaceIndex = curNetAdapter.InterfaceIndex;
                        netPerfItem.Description = curNetAdapter.Name;
                        if (string.IsNullOrEmpty(netPerfItem.Description))
                            netPerfItem.Description = "{Unknown}";
                        PrimaryViewItems.Add(netPerfItem);
                    }
                    else
                        netPerfItem = netPerfItemList[0];
                    #endregion

                    #region Adapter Info
                    // Statistics are matched by name after both sides pass through
                    // ModifyAdapterName, and the first match wins. No match leaves curNetState
                    // null, which sends the adapter to the no-data branch below.
                    var curNetStatesList = netStates.Where(p => ModifyAdapterName(p.Name) == ModifyAdapterName(curNetAdapter.Name)).ToList();
                    NetworkStatisticInfo curNetState = null;
                    if (curNetStatesList.Any())
                        curNetState = curNetStatesList[0];

                    // Name, description, MAC and status are refreshed on every pass, whether or
                    // not statistics exist.
                    netPerfItem.Name = !string.IsNullOrEmpty(curNetAdapter.NetConnectionID) ? curNetAdapter.NetConnectionID : "{Unknown}";
                    netPerfItem.Description = curNetAdapter.Name;
                    netPerfItem.MACAddress = !string.IsNullOrEmpty(curNetAdapter.MacAddress) ? curNetAdapter.MacAddress : "{Unknown}";
                    // The controller maps the raw status code to tooltip text (Item1) and a style
                    // (Item2). The raw code is kept as well because UpdateUI and SelectGraph test
                    // it for 2 or 9.
                    Tuple<string, Style> netConnectionStatusInfo = NetworkPerformanceController.GetNetConnectionStatusInfo(curNetAdapter.NetConnectionStatus);
                    netPerfItem.NetConnectionStatusStyle = netConnectionStatusInfo.Item2;
                    netPerfItem.NetConnectionStatusRaw = curNetAdapter.NetConnectionStatus;
                    netPerfItem.NetConnectionStatusTooltip = netConnectionStatusInfo.Item1;
                    // The enabled flag is reported only when the OS version is at least 6; older
                    // versions show {Unknown}.
                    netPerfItem.NetEnabled = OSstatic.Version >= 6
                        ? curNetAdapter.NetEnabled.ToString()
                        : "{Unknown}";

                    //get link speed
                    var speed = (netPerfItem.Description != "{Unknown}")
                        ? HardwareOperation.GetLinkSpeedInfo(MScope, App.GlobalVars.PreferredMachineName, netPerfItem.Description) : 0;
                    // The link speed is looked up on every pass, but the formatted text is rebuilt
                    // only when the value changes.
                    if (netPerfItem.Speed != speed)
                    {
                        netPerfItem.SpeedFormatted = NetworkPerformanceController.FormatSpeed(speed);
                        netPerfItem.Speed = speed;
                    }
                    #endregion

                    //only update values if statistics are present and the adapter is connected
                    if (curNetState != null && (curNetAdapter.NetConnectionStatus == 2 || curNetAdapter.NetConnectionStatus == 9))
                    {
                        #region Usages

                        // Each rate is computed from the new raw counter and timestamp together
                        // with the previous values still stored on the row. The raw value is
                        // stored only after its rate is computed, and the shared timestamp only at
                        // the very end, so every rate in this pass uses the same previous
                        // timestamp.
                        netPerfItem.BytesTotalPerSecCalculated = MSPerformanceAlgorithms.CalculatePerfCounter(
                            curNetState.BytesTotalPerSec,
                            curNetState.TimestampSys100Ns,
                            netPerfItem.BytesTotalPerSec,
                            netPerfItem.TimestampSys100Ns,
                            10000000);

                        netPerfItem.BytesTotalPerSecFormatted = StringHelper.FormatUnitValue(netPerfItem.BytesTotalPerSecCalculated, 
                                App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);

                        netPerfItem.BytesTotalPerSec = curNetState.BytesTotalPerSec;

                        // Divides the byte rate by the link speed converted to bytes per second
                        // (speed / 8). At a speed of 100,000,000 the capacity is 12,500,000, so
                        // 1,250,000 bytes/s gives 0.1, stored as 10 and shown as 10.00%.
                        double curUtilization = netPerfItem.BytesTotalPerSecCalculated/(speed/8.0);
                        // The ratio text, percentage and formatted percentage are rewritten only
                        // when the ratio actually changes.
                        if (!netPerfItem.Utilization.Equals(curUtilization))
                        {
                            netPerfItem.UtilizationRatio = StringHelper.ConvertToFriendlyRatioView(netPerfItem.BytesTotalPerSecCalculated, speed / 8);
                            var util = (curUtilization * 100);
                            netPerfItem.UtilizationPercentage = util;
                            netPerfItem.UtilizationPercentageFormatted = (curUtilization * 100).ToString("0.00") + "%";
                            netPerfItem.Utilization = curUtilization;
                        }

                        var bytesReceivedPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                            curNetState.BytesReceivedPerSec,
                            curNetState.TimestampSys100Ns,
                            netPerfItem.BytesReceivedPerSec,
                            netPerfItem.TimestampSys100Ns,
                            10000000);
                        
                        netPerfItem.BytesReceivedPerSecFormatted = StringHelper.FormatUnitValue(bytesReceivedPerSec, 
                            App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);

                        netPerfItem.BytesReceivedPerSec = curNetState.BytesReceivedPerSec;

                        var bytesSentPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                            curNetState.BytesSentPerSec,
                            curNetState.TimestampSys100Ns,
                            netPerfItem.BytesSentPerSec,
                            netPerfItem.TimestampSys100Ns,
                            10000000);

                        netPerfItem.BytesSentPerSecFormatted = StringHelper.FormatUnitValue(bytesSentPerSec, 
                                App.GlobalVars.MemUnits, App.GlobalVars.FloatingPoint, App.GlobalVars.MaxBeforeDecimal, true);

                        netPerfItem.BytesSentPerSec = curNetState.BytesSentPerSec;
                        #endregion

                        // Packet counters and IP, DHCP and DNS details are refreshed only while in
                        // focus or on first load. Otherwise the row keeps the values from its last
                        // such pass.
                        if (IsControlInFocus || IsFirstLoad)
                        {
                            #region Packets
                            var packetsPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsPerSec,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsPerSec,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            // A negative computed rate shows as (none). Otherwise it is formatted
                            // with group separators and no decimals in the current culture, so
                            // 12345.6 becomes 12,346.
                            netPerfItem.PacketsPerSecFormatted = packetsPerSec < 0
                                ? "(none)"
                                : packetsPerSec.ToString("#,##0");
                            
                            netPerfItem.PacketsPerSec = curNetState.PacketsPerSec;

                            var packetsReceivedPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsReceivedPerSec,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsReceivedPerSec,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsReceivedPerSecFormatted = packetsReceivedPerSec < 0
                                ? "(none)"
                                : packetsReceivedPerSec.ToString("#,##0");

                            netPerfItem.PacketsReceivedPerSec = curNetState.PacketsReceivedPerSec;

                            var packetsSentPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsSentPerSec,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsSentPerSec,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsSentPerSecFormatted = packetsSentPerSec < 0
                                ? "(none)"
                                : packetsSentPerSec.ToString("#,##0");
                            
                            netPerfItem.PacketsSentPerSec = curNetState.PacketsSentPerSec;

                            var packetsReceivedDiscarded = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsReceivedDiscarded,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsReceivedDiscarded,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsReceivedDiscardedFormatted = packetsReceivedDiscarded < 0
                                ? "(none)"
                                : packetsReceivedDiscarded.ToString("#,##0");

                            netPerfItem.PacketsReceivedDiscarded = curNetState.PacketsReceivedDiscarded;

                            var packetsReceivedErrors = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsReceivedErrors,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsReceivedErrors,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsReceivedErrorsFormatted = packetsReceivedErrors < 0
                                ? "(none)"
                                : packetsReceivedErrors.ToString("#,##0");

                            netPerfItem.PacketsReceivedErrors = curNetState.PacketsReceivedErrors;

                            var packetsReceivedUnknown = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsReceivedUnknown,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsReceivedUnknown,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsReceivedUnknownFormatted = packetsReceivedUnknown < 0
                                ? "(none)"
                                : packetsReceivedUnknown.ToString("#,##0");

                            netPerfItem.PacketsReceivedUnknown = curNetState.PacketsReceivedUnknown;

                            // The statistics object exposes outbound counters as PacketsOutbound*,
                            // but the row stores them under PacketsSent*.
                            var packetsSentDiscarded = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsOutboundDiscarded,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsSentDiscarded,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsSentDiscardedFormatted = packetsSentDiscarded < 0
                                ? "(none)"
                                : packetsSentDiscarded.ToString("#,##0");

                            netPerfItem.PacketsSentDiscarded = curNetState.PacketsOutboundDiscarded;

                            var packetsSentErrors = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsOutboundErrors,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsSentErrors,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsSentErrorsFormatted = packetsSentErrors < 0
                                ? "(none)"
                                : packetsSentErrors.ToString("#,##0");

                            netPerfItem.PacketsSentErrors = curNetState.PacketsOutboundErrors;

                            var packetsReceivedUnicastPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsReceivedUnicastPerSec,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsReceivedUnicastPerSec,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsReceivedUnicastPerSecFormatted = packetsReceivedUnicastPerSec < 0
                                ? "(none)"
                                : packetsReceivedUnicastPerSec.ToString("#,##0");

                            netPerfItem.PacketsReceivedUnicastPerSec = curNetState.PacketsReceivedUnicastPerSec;

                            var packetsSentUnicastPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsSentUnicastPerSec,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsSentUnicastPerSec,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsSentUnicastPerSecFormatted = packetsSentUnicastPerSec < 0
                                ? "(none)"
                                : packetsSentUnicastPerSec.ToString("#,##0");

                            netPerfItem.PacketsSentUnicastPerSec = curNetState.PacketsSentUnicastPerSec;

                            var packetsReceivedNonUnicastPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsReceivedNonUnicastPerSec,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsReceivedNonUnicastPerSec,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsReceivedNonUnicastPerSecFormatted = packetsReceivedNonUnicastPerSec < 0
                                ? "(none)"
                                : packetsReceivedNonUnicastPerSec.ToString("#,##0");

                            netPerfItem.PacketsReceivedNonUnicastPerSec = curNetState.PacketsReceivedNonUnicastPerSec;

                            var packetsSentNonUnicastPerSec = MSPerformanceAlgorithms.CalculatePerfCounter(
                                curNetState.PacketsSentNonUnicastPerSec,
                                curNetState.TimestampSys100Ns,
                                netPerfItem.PacketsSentNonUnicastPerSec,
                                netPerfItem.TimestampSys100Ns,
                                10000000);

                            netPerfItem.PacketsSentNonUnicastPerSecFormatted = packetsSentNonUnicastPerSec < 0
                                ? "(none)"
                                : packetsSentNonUnicastPerSec.ToString("#,##0");

                            netPerfItem.PacketsSentNonUnicastPerSec = curNetState.PacketsSentNonUnicastPerSec;
                            #endregion

                            #region IP
                            var ipArray = curNetAdapterConfigInfo.IPAddress;
                            var ipSubnetArray = curNetAdapterConfigInfo.IPSubnet;
                            // Only the first assembled entry becomes PrimaryIP, and the whole list
                            // is joined with line breaks. Three entries a, b and c give a, b and c
                            // on separate lines and an IPCount of 3.
                            List<string> primaryIP = NetworkPerformanceController.AssembleIPv4InformationList(ipArray, ipSubnetArray);
                            netPerfItem.PrimaryIP = primaryIP[0];
                            string concatIP = "";
                            for (int i = 0; i < primaryIP.Count; i++)
                            {
                                concatIP += primaryIP[i];
                                if (i < primaryIP.Count - 1)
                                    concatIP += "\n";
                            }
                            netPerfItem.IPAddresses = concatIP;
                            netPerfItem.IPCount = primaryIP.Count.ToString();

                            var defaultGateway = curNetAdapterConfigInfo.DefaultIpGateway;
                            // Only the first gateway is shown; a null array gives (none).
                            netPerfItem.PrimaryGateway = defaultGateway != null ? defaultGateway[0] : "(none)";

                            // Lease details and their panel are shown only for DHCP-enabled
                            // adapters, and the lease times use their default ToString form.
                            if (curNetAdapterConfigInfo.DhcpEnabled)
                            {
                                netPerfItem.DHCPEnabled = "Enabled";
                                netPerfItem.DHCPServer = String.IsNullOrEmpty(curNetAdapterConfigInfo.DhcpServer)
                                    ? "(none)"
                                    : curNetAdapterConfigInfo.DhcpServer;

                                netPerfItem.DHCPLeaseObtained = curNetAdapterConfigInfo.DhcpLeaseObtained.ToString();
                                netPerfItem.DHCPLeaseExpires = curNetAdapterConfigInfo.DhcpLeaseExpires.ToString();
                                netPerfItem.DHCPLeasePanel = Visibility.Visible;
                            }
                            else
                            {
                                netPerfItem.DHCPEnabled = "Disabled";
                                netPerfItem.DHCPServer = "(none)";
                                netPerfItem.DHCPLeaseObtained = "(none)";
                                netPerfItem.DHCPLeaseExpires = "(none)";
                                netPerfItem.DHCPLeasePanel = Visibility.Collapsed;
                            }
                            #endregion

                            #region DNS
                            // A null or empty host name, domain, server list or suffix list falls
                            // back to (none).
                            var dnsHostName = curNetAdapterConfigInfo.DnsHostName;
                            netPerfItem.DNSHostName = !string.IsNullOrEmpty(dnsHostName) ? dnsHostName : "(none)";
                            var dnsDomain = curNetAdapterConfigInfo.DnsDomain;
                            netPerfItem.DNSDomain = !string.IsNullOrEmpty(dnsDomain) ? dnsDomain : "(none)";

                            var dnsServerSearchOrder = curNetAdapterConfigInfo.DnsServerSearchOrder;
                            var dnsServers = NetworkPerformanceController.AssembleDnsServerList(dnsServerSearchOrder);
                            netPerfItem.DNSServers = !string.IsNullOrEmpty(dnsServers)
                                ? dnsServers
                                : "(none)";

                            var dnsSuffixSearchOrder = curNetAdapterConfigInfo.DnsDomainSuffixSearchOrder;
                            var suffixResult = NetworkPerformanceController.AssembleDnsSuffixSearchOrderList(dnsSuffixSearchOrder);
                            netPerfItem.DNSSuffixSearchOrder = !string.IsNullOrEmpty(suffixResult)
                                ? suffixResult
                                : "(none)";
                            #endregion

                            // Stored only on focused or first-load passes, after every rate above
                            // has read the previous value.
                            netPerfItem.TimestampSys100Ns = curNetState.TimestampSys100Ns;
                        }
                    }
                    else
                    {
                        //no data is present
                        netPerfItem.BytesTotalPerSecFormatted = "(none)";
                        netPerfItem.BytesReceivedPerSecFormatted = "(none)";
                        netPerfItem.BytesSentPerSecFormatted = "(none)";
                        // -1 marks an adapter without usable statistics or a matching status, and
                        // UpdateUI skips such rows when choosing the first selection.
                        netPerfItem.Utilization = -1;
                        netPerfItem.UtilizationRatio = "(none)";
                        netPerfItem.UtilizationPercentage = -1;
                        netPerfItem.UtilizationPercentageFormatted = "(none)";

                        // Detail fields are blanked under the same focus rule that governs filling
                        // them.
                        if (IsControlInFocus || IsFirstLoad)
                        {
                            netPerfItem.PacketsPerSecFormatted = "(none)";
                            netPerfItem.PacketsReceivedPerSecFormatted = "(none)";
                            netPerfItem.PacketsSentPerSecFormatted = "(none)";
                            netPerfItem.PacketsReceivedDiscardedFormatted = "(none)";
                            netPerfItem.PacketsReceivedErrorsFormatted = "(none)";
                            netPerfItem.PacketsReceivedUnknownFormatted = "(none)";
                            netPerfItem.PacketsSentDiscardedFormatted = "(none)";
                            netPerfItem.PacketsSentErrorsFormatted = "(none)";
                            netPerfItem.PacketsReceivedUnicastPerSecFormatted = "(none)";
                            netPerfItem.PacketsSentUnicastPerSecFormatted = "(none)";
                            netPerfItem.PacketsReceivedNonUnicastPerSecFormatted = "(none)";
                            netPerfItem.PacketsSentNonUnicastPerSecFormatted = "(none)";

                            netPerfItem.IPAddresses = "(none)";
                            netPerfItem.PrimaryGateway = "(none)";
                            netPerfItem.IPCount = "(none)";
                            netPerfItem.DNSHostName = "(none)";
                            netPerfItem.DNSDomain = "(none)";
                            netPerfItem.DNSServers = "(none)";
                            netPerfItem.DNSSuffixSearchOrder = "(none)";
                            netPerfItem.DHCPEnabled = "(none)";
                            netPerfItem.DHCPLeaseObtained = "(none)";
                            netPerfItem.DHCPLeaseExpires = "(none)";
                            netPerfItem.DHCPLeasePanel = Visibility.Collapsed;
                        }
                    }
                    // Counted once for each adapter that reaches this point. _refreshCounter also
                    // advances here, which drives the periodic reload test at the top.
                    RecordCount++;
                    try
                    {
                        _refreshCounter++;
                    }
                    catch
                    {
                        _refreshCounter = 0;
                    }
                }
            }
            catch { }

            var action = state as Action;
            action();
        }

        /// <summary>
        /// Normalizes a name so that adapter names and statistic names can compare equal.
        /// Parentheses become square brackets and each listed symbol becomes an underscore, so
        /// Adapter (A) #2/x becomes Adapter [A] _2_x. Letters, digits and spaces are kept.
        /// </summary>
        private string ModifyAdapterName(string adapterName)
        {
            var firstPass = adapterName.Replace("(", "[").Replace(")", "]");
            char[] charsToBeReplaced = { '/', '!', '@', '#', '$', '%', '^', '&', '*', '+', '-' };
            var returnString = charsToBeReplaced.Aggregate(firstPass, (current, t) => current.Replace(t, '_'));
            return returnString;
        }

        /// <summary>
        /// Takes the newest HorizontalCellCount + 2 points by timestamp (80 with the default 78
        /// cells), finds their highest utilization percent and rounds it up to an axis ceiling.
        /// Because it reads sorted[0], the series needs at least one point.
        /// </summary>
        private void SetGraphScaling()
        {
            int total = CurrentViewItem.Graph.HorizontalCellCount + 2;
            var dataPoints = CurrentViewItem.Graph.GetDataPoints("Network Statistics");
            var takenTop = dataPoints.OrderByDescending(t => t.TimeStamp).Take(total).ToList();
            var sorted = takenTop.OrderByDescending(t => t.YvaluePercent).ToList();
            _maxDataPointYValue = sorted[0].YvaluePercent;
            _maxYValue = EvaluateMaximumYScaling();
        }

        /// <summary>
        /// Rounds the peak up to the next step: 0.1, 0.25, 0.5, 1, 5, then tens up to 100; from 100
        /// upward, the peak floored to a ten plus ten. For example, 0.3 gives 0.5, 37.2 gives 40,
        /// 90 gives 100, 100 gives 110 and 123 gives 130. A negative peak matches no branch and
        /// returns 0.
        /// </summary>
        private double EvaluateMaximumYScaling()
        {
            double returnValue = 0;
            if (_maxDataPointYValue >= 0 && _maxDataPointYValue < 0.1)
                returnValue = 0.1;
            else if (_maxDataPointYValue >= 0.1 && _maxDataPointYValue < 0.25)
                returnValue = 0.25;
            else if (_maxDataPointYValue >= 0.25 && _maxDataPointYValue < 0.5)
                returnValue = 0.5;
            else if (_maxDataPointYValue >= 0.5 && _maxDataPointYValue < 1)
                returnValue = 1;
            else if (_maxDataPointYValue >= 1 && _maxDataPointYValue < 5)
                returnValue = 5;
            else if (_maxDataPointYValue >= 5 && _maxDataPointYValue < 10)
                returnValue = 10;
            else if (_maxDataPointYValue >= 10 && _maxDataPointYValue < 20)
                returnValue = 20;
            else if (_maxDataPointYValue >= 20 && _maxDataPointYValue < 30)
                returnValue = 30;
            else if (_maxDataPointYValue >= 30 && _maxDataPointYValue < 40)
                returnValue = 40;
            else if (_maxDataPointYValue >= 40 && _maxDataPointYValue < 50)
                returnValue = 50;
            else if (_maxDataPointYValue >= 50 && _maxDataPointYValue < 60)
                returnValue = 60;
            else if (_maxDataPointYValue >= 60 && _maxDataPointYValue < 70)
                returnValue = 70;
            else if (_maxDataPointYValue >= 70 && _maxDataPointYValue < 80)
                returnValue = 80;
            else if (_maxDataPointYValue >= 80 && _maxDataPointYValue < 90)
                returnValue = 90;
            else if (_maxDataPointYValue >= 90 && _maxDataPointYValue < 100)
                returnValue = 100;
            else if (_maxDataPointYValue >= 100)
                returnValue = Math.Floor(_maxDataPointYValue / 10) * 10 + 10;
            return returnValue;
        }

        /// <summary>
        /// Sets up a single segment keyed Network Usage, the same key UpdateUI uses for its value
        /// and template, starting with the gold template. BuildUI is called last, after the header,
        /// size and segment are set.
        /// </summary>
        private void BuildMeters()
        {
            PrgNetworkMeter.HeaderTitle = "Network Usage";
            PrgNetworkMeter.InitialText = "0.00%";
            PrgNetworkMeter.Width = 106;
            PrgNetworkMeter.Height = Double.NaN;
            PrgNetworkMeter.Add("Network Usage", 40, Double.NaN, 0, _styleStandardProgressGold);
            PrgNetworkMeter.BuildUI();
        }

        /// <summary>
        /// The graph's ID is the interface index, which is how SelectGraph and
        /// DataGrid1SelectionChanged find it. Build runs before the single series is added, and
        /// that series name is the key used by UpdateUI and SetGraphScaling. The line color is
        /// fully opaque (alpha 255).
        /// </summary>
        private HistoricGraphControl BuildNetworkGraph(int index)
        {
            var returnGraph = new HistoricGraphControl
            {
                ID = index,
                HeaderTitle = "Network Statistics",
                ScrollPadding = 0,
                HorizontalCellCount = DefaultHorizontalCellCount,
                VerticalCellCount = DefaultVerticalCellCount,
                GraphMargin = DefaultGraphMargin,
                GraphGridMargin = DefaultGraphGridMargin,
                ShowYaxisLabel = true
            };
            returnGraph.Build();
            returnGraph.AddDataMap("Network Statistics", "Timestamp", "Total Bytes/s",
                System.Windows.Media.Color.FromArgb(255, 255, 204, 0), 1.6);
            return returnGraph;
        }

        /// <summary>
        /// Finds the row whose graph ID equals index and places that graph alone in the
        /// placeholder; every row must already have a graph, because the lookup reads t.Graph.ID.
        /// The state checks use CurrentViewItem, not the found row. A selection with a known speed
        /// and status 2 or 9 shows Rendering Graph... and redraws, leaving UpdateUI to reveal the
        /// graph. Anything else shows Graph data not available and sets the meter text to (none).
        /// </summary>
        private void SelectGraph(int index)
        {
            var network = PrimaryViewItems.Where(t => t.Graph.ID == index).ToList();
            if (network.Any())
            {
                MemoryHistGraphPlaceHolder.Children.Clear();
                var selected = network[0].Graph;
                MemoryHistGraphPlaceHolder.Children.Add(selected);

                if (CurrentViewItem.SpeedFormatted != "(none)")
                {
                    if (CurrentViewItem.NetConnectionStatusRaw == 2 || CurrentViewItem.NetConnectionStatusRaw == 9)
                    {
                        selected.HideGraph();
                        selected.ShowRenderingMessage("Rendering Graph...");
                        selected.UpdateGraph();
                        return;
                    }
                }
                selected.HideGraph();
                selected.ShowRenderingMessage("Graph data not available");
                PrgNetworkMeter.UpdateDisplayText("(none)");
            }
        }

        /// <summary>
        /// Passes the interface index as the graph ID, relying on BuildNetworkGraph having set IDs
        /// that way.
        /// </summary>
        public void DataGrid1SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CurrentViewItem != null)
                SelectGraph(CurrentViewItem.InterfaceIndex);
        }

        /// <summary>
        /// Only hides the graph and shows the rendering message. The next in-focus UpdateUI for a
        /// connected row shows the graph again.
        /// </summary>
        public void NetworkPerformanceControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (CurrentViewItem != null)
            {
                CurrentViewItem.Graph.HideGraph();
                CurrentViewItem.Graph.ShowRenderingMessage("Rendering Graph...");
            }
        }
    }
}
