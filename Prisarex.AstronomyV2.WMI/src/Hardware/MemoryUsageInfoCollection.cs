/*
 * Queries Win32_PerfRawData_PerfOS_Memory for the memory counters and timestamp that
 * MemoryUsageInfo holds. Refresh keeps Data as a single-entry list: it clears the existing list
 * and appends the one MemoryUsageInfo that HardwareOperation.GetMemoryUsage builds from the
 * searcher.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class MemoryUsageInfoCollection : WmiModelBase<MemoryUsageInfo, object>
    {
        public MemoryUsageInfoCollection(ManagementScope ms)
        {
            WmiClass = "Win32_PerfRawData_PerfOS_Memory";
            Config = null;
            Data = new List<MemoryUsageInfo>();
            Query = "SELECT AvailableBytes, CacheBytes, CacheBytesPeak, CommittedBytes, CommitLimit, PoolNonpagedBytes, PoolPagedBytes, PoolPagedResidentBytes, SystemCacheResidentBytes, SystemCodeResidentBytes, SystemCodeTotalBytes, SystemDriverResidentBytes, SystemDriverTotalBytes, Timestamp_Sys100NS FROM " + WmiClass;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            Data.Clear();
            MemoryUsageInfo r = HardwareOperation.GetMemoryUsage(Searcher);
            Data.Add(r);
        }
    }
}
