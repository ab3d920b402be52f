using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class DiskPartitionInfoCollection : WmiModelBase<DiskPartitionInfo, object>
    {
        public DiskPartitionInfoCollection(ManagementScope ms, int diskIndex = -1)
        {
            WmiClass = "Win32_DiskPartition";
            Config = null;
            Data = new List<DiskPartitionInfo>();
            Query = "SELECT Bootable, Description, DeviceID, DiskIndex, PrimaryPartition, Size, StartingOffset, Type FROM " + WmiClass;
            // -1 lists the partitions of every disk; another value those of the disk with that index.
            if (diskIndex != -1)
                Query += " WHERE DiskIndex=" + diskIndex;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            Data = HardwareOperation.GetDiskPartitions(Searcher);
        }
    }
}
