using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Hardware.Disk
{
    /// <summary>
    /// Assocition class that maps the relationship between a <see cref="LogicalDiskInfo"/> and
    /// <see cref="DiskPartitionInfo"/> models.
    /// </summary>
    [DataContract]
    public class LogicalDiskToPartitionInfo : ILogicalDiskToPartitionInfo
    {
        /// <summary>
        /// DeviceId identifies the partition side of the association, and Drive identifies the
        /// logical disk side.
        /// </summary>
        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the drive letter assigned to the associated partition.
        /// </summary>
        [DataMember]
        public string Drive { get; set; }
    }
}
