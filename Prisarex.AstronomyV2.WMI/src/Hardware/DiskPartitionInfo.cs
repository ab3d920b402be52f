namespace Prisarex.AstronomyV2.WMI.Hardware
{
    /// <summary>
    /// Holds one partition of a physical disk (Win32_DiskPartition). AssociatedLogicalDisk is set
    /// by the caller from Win32_LogicalDiskToPartition.
    /// </summary>
    public class DiskPartitionInfo
    {
        public bool Bootable { get; set; }

        public string Description { get; set; }

        public string DeviceID { get; set; }

        public int DiskIndex { get; set; }

        public bool PrimaryPartition { get; set; }

        public long Size { get; set; }

        public long StartingOffset { get; set; }

        public string Type { get; set; }

        public LogicalDiskInfo AssociatedLogicalDisk { get; set; }
    }
}
