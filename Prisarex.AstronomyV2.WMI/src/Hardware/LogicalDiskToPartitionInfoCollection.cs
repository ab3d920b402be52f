/*
 * Wraps a WMI query over Win32_LogicalDiskToPartition that selects the Antecedent and Dependent
 * references of each disk-to-partition link. Refresh runs the searcher built in the constructor
 * through HardwareOperation and swaps in the returned list.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class LogicalDiskToPartitionInfoCollection : WmiModelBase<LogicalDiskToPartitionInfo, object>
    {
        public LogicalDiskToPartitionInfoCollection(ManagementScope ms)
        {
            WmiClass = "Win32_LogicalDiskToPartition";
            Config = null;
            Data = new List<LogicalDiskToPartitionInfo>();
            Query = "SELECT Antecedent, Dependent FROM " + WmiClass;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            List<LogicalDiskToPartitionInfo> z = HardwareOperation.GetLogicalDiskToPartition(Searcher);
            Data = z;
        }
    }
}
