/*
 * Provider for the raw per-processor counters of Win32_PerfRawData_PerfOS_Processor. It maps the
 * name, the idle, interrupt, privileged, processor and user time counters and Timestamp_Sys100NS
 * onto ILogicalProcessorInfo, then calls the base Update.
 */
using Prisarex.Models.V2.Hardware.Processor;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Processor;

public sealed class LogicalProcessorInfoProvider : WmiPullModelBase<ILogicalProcessorInfo, LogicalProcessorInfo>, ILogicalProcessorInfoProvider
{
    public LogicalProcessorInfoProvider(System.Management.ManagementScope ms) : base(ms, true)
    {
        WmiClass = "Win32_PerfRawData_PerfOS_Processor";
        // These are raw counter values rather than ready percentages, and the 100 ns timestamp is
        // read in the same query alongside them.
        QueryBuilder = new WmiQueryBuilder<ILogicalProcessorInfo>(WmiClass).
            AddProperty(a => a.Name, "Name").
            AddProperty(a => a.PercentIdleTime, "PercentIdleTime").
            AddProperty(a => a.PercentInterruptTime, "PercentInterruptTime").
            AddProperty(a => a.PercentPrivilegedTime, "PercentPrivilegedTime").
            AddProperty(a => a.PercentProcessorTime, "PercentProcessorTime").
            AddProperty(a => a.PercentUserTime, "PercentUserTime").
            AddProperty(a => a.TimestampSys100Ns, "Timestamp_Sys100NS");

        Update(2);
    }
}
