/*
 * Collects a single MemoryInfo from two WMI queries: one over Win32_PhysicalMemoryArray for array
 * capacity and device count, and one over Win32_PhysicalMemory for per-module details. Both
 * searchers share the same scope and are passed together to HardwareOperation.GetMemoryInfo on
 * each Refresh.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class MemoryInfoCollection : WmiModelBase<MemoryInfo, object>
    {
        private readonly string _queryPhyMemArray;
        private readonly ManagementObjectSearcher _searcherPhyMemArray;

        public MemoryInfoCollection(ManagementScope ms)
        {
            WmiClass = "Win32_PhysicalMemoryArray";
            Config = null;
            Data = new List<MemoryInfo>();
            Query = "SELECT MaxCapacity, MemoryDevices FROM " + WmiClass;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
            _queryPhyMemArray = "SELECT Capacity, DeviceLocator, Tag, Speed FROM Win32_PhysicalMemory";
            _searcherPhyMemArray = new ManagementObjectSearcher(ms, new WqlObjectQuery(_queryPhyMemArray));
        }

        public override void Refresh()
        {
            // Clearing before adding keeps the same list instance, which then holds only the fresh
            // result.
            Data.Clear();
            MemoryInfo r = HardwareOperation.GetMemoryInfo(Searcher, _searcherPhyMemArray);
            Data.Add(r);
        }
    }
}
