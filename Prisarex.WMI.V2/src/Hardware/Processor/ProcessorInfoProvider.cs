/*
 * Provider for Win32_Processor that declares a property mapping but overrides Refresh. Its results
 * come from HardwareOperation.GetProcessorInfo, which folds all processor instances into a single
 * IProcessorInfo using the OS version given at construction.
 */
using Prisarex.Models.V2.Hardware.Processor;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Processor;

public sealed class ProcessorInfoProvider : WmiPullModelBase<IProcessorInfo, ProcessorInfo>, IProcessorInfoProvider
{
    /// <summary>
    /// OS version passed on to GetProcessorInfo on every Refresh; the 6.1 default selects the
    /// modern reader.
    /// </summary>
    private readonly double _version;

    public ProcessorInfoProvider(System.Management.ManagementScope ms, double version = 6.1) : base(ms,
        false)
    {
        WmiClass = "Win32_Processor";
        _version = version;
        QueryBuilder = new WmiQueryBuilder<IProcessorInfo>(WmiClass).
            AddProperty(a => a.Architecture, "AddressWidth").
            AddProperty(a => a.L2CacheSize, "L2CacheSize").
            AddProperty(a => a.L3CacheSize, "L3CacheSize").
            AddProperty(a => a.Manufacturer, "Manufacturer").
            AddProperty(a => a.Speed, "MaxClockSpeed").
            AddProperty(a => a.Name, "Name").
            AddProperty(a => a.LogicalProcessors, "NumberOfLogicalProcessors").
            AddProperty(a => a.Cores, "NumberOfCores").
            AddProperty(a => a.ProcessorId, "ProcessorId").
            AddProperty(a => a.Revision, "Revision").
            AddProperty(a => a.SocketDesignation, "SocketDesignation").
            AddProperty(a => a.UniqueId, "UniqueID");

        Update(2);
    }
    
    public override void Refresh()
    {
        // Results always holds exactly one item, however many processor instances the searcher
        // returns.
        Results = [HardwareOperation.GetProcessorInfo(Searcher, _version)];
    }
}
