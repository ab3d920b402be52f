using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Hardware.Disk
{
    /// <summary>
    /// One partition of a physical disk (Win32_DiskPartition).
    /// </summary>
    [DataContract]
    public class DiskPartitionInfo : IDiskPartitionInfo
    {
        [DataMember]
        public long BlockSize { get; set; }

        [DataMember]
        public bool Bootable { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public int DiskIndex { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public bool PrimaryPartition { get; set; }

        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public long StartingOffset { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public ILogicalDiskInfo AssociatedLogicalDisk { get; set; }
    }
}
