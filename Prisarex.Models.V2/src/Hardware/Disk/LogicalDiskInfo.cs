using System.Runtime.Serialization;
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Disk
{
    /// <summary>
    /// Represents the data model of the logical disk information.
    /// </summary>
    [DataContract]
    public class LogicalDiskInfo : ILogicalDiskInfo
    {
        /// <summary>
        /// Availability and DriveType start as Unknown and StatusInfo as Enabled, and both
        /// capability flags start as true. A disk that lacks quotas or compression must have the
        /// flag set to false explicitly.
        /// </summary>
        public LogicalDiskInfo()
        {
            Availability = DeviceAvailability.Unknown;
            DriveType = DriveTypes.Unknown;
            StatusInfo = DriveStatusInfo.Enabled;
            SupportsDiskQuotas = true;
            SupportsFileBasedCompression = true;
        }

        /// <summary>
        /// Gets or sets the device availability and status.
        /// </summary>
        [DataMember]
        public DeviceAvailability Availability { get; set; }

        /// <summary>
        /// Gets or sets the Device Manager error code of the logical disk.
        /// </summary>
        [DataMember]
        public int ConfigManagerErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the logical disk information.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the logical drive letter of the disk.
        /// </summary>
        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the drive type of the disk.
        /// </summary>
        [DataMember]
        public DriveTypes DriveType { get; set; }

        /// <summary>
        /// Gets or sets the file system type of the logical disk.
        /// </summary>
        [DataMember]
        public string FileSystem { get; set; }

        /// <summary>
        /// Gets or sets the free space available on the logical disk in bytes.
        /// </summary>
        [DataMember]
        public long FreeSpace { get; set; }

        /// <summary>
        /// Gets or sets the install date of the logical disk.
        /// </summary>
        [DataMember]
        public string InstallDate { get; set; }

        /// <summary>
        /// Gets or sets the media type of the drive.
        /// </summary>
        [DataMember]
        public int MediaType { get; set; }

        /// <summary>
        /// Gets or sets the name of the logical disk drive.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the size of the disk.
        /// </summary>
        [DataMember]
        public long Size { get; set; }

        /// <summary>
        /// Gets or sets the disk operating status.
        /// </summary>
        [DataMember]
        public DriveStatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Gets or sets whether the disk supports disk quotas.
        /// </summary>
        [DataMember]
        public bool SupportsDiskQuotas { get; set; }

        /// <summary>
        /// Gets or sets whether the disk uses NTFS compressed files.
        /// </summary>
        [DataMember]
        public bool SupportsFileBasedCompression { get; set; }

        /// <summary>
        /// Gets or sets whether there is corruption on the volume.
        /// </summary>
        [DataMember]
        public bool VolumeDirty { get; set; }

        /// <summary>
        /// Gets or sets the label of the disk volume.
        /// </summary>
        [DataMember]
        public string VolumeName { get; set; }

        /// <summary>
        /// Gets or sets the volume serial number of the disk.
        /// </summary>
        [DataMember]
        public string VolumeSerialNumber { get; set; }
    }
}
