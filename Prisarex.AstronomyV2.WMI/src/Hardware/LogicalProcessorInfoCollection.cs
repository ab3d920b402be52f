/*
 * Builds a WMI searcher over raw per-processor performance data, selecting the time counters and
 * Timestamp_Sys100NS, and lets Refresh replace Data with the rows HardwareOperation reads from it.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class LogicalProcessorInfoCollection : WmiModelBase<LogicalProcessorInfo, object>
    {
        public LogicalProcessorInfoCollection(ManagementScope ms)
        {
            WmiClass = "Win32_PerfRawData_PerfOS_Processor";
            Config = null;
            Data = new List<LogicalProcessorInfo>();
            Query = "SELECT Name, PercentIdleTime, PercentInterruptTime, PercentPrivilegedTime, PercentProcessorTime, PercentUserTime, Timestamp_Sys100NS FROM " + WmiClass;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            List<LogicalProcessorInfo> llpi = HardwareOperation.GetLogicalProcessorInfo(Searcher);
            // Data is reassigned rather than cleared, so a caller still holding the old list keeps
            // the previous sample.
            Data = llpi;
        }
    }
}
