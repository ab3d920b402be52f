using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    /// <summary>
    /// holds the logical drive info
    /// </summary>
    public class LogicalDiskInfo
    {
        /// <summary>
        /// Gets or sets the device availability.
        /// </summary>
        /// <value>
        /// The device availability.
        /// </value>
        public DeviceAvailability Availability { get; set; }

        /// <summary>
        /// Gets or sets the config manager error code.
        /// </summary>
        /// <value>
        /// The config manager error code.
        /// </value>
        public int ConfigManagerErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        /// <value>
        /// The device ID.
        /// </value>
        public string DeviceID { get; set; }

        /// <summary>
        /// Gets or sets the type of the drive.
        /// </summary>
        /// <value>
        /// The type of the drive.
        /// </value>
        public DriveTypes DriveType { get; set; }

        /// <summary>
        /// Gets or sets the file system.
        /// </summary>
        /// <value>
        /// The file system.
        /// </value>
        public string FileSystem { get; set; }

        /// <summary>
        /// Gets or sets the free space.
        /// </summary>
        /// <value>
        /// The free space.
        /// </value>
        public long FreeSpace { get; set; }

        /// <summary>
        /// Gets or sets the install date.
        /// </summary>
        /// <value>
        /// The install date.
        /// </value>
        public string InstallDate { get; set; }

        /// <summary>
        /// Gets or sets the type of the media.
        /// </summary>
        /// <value>
        /// The type of the media.
        /// </value>
        public int MediaType { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public long Size { get; set; }

        /// <summary>
        /// Gets or sets the status information.
        /// </summary>
        /// <value>
        /// The status information.
        /// </value>
        public DriveStatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance supports disk quotas.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance supports disk quotas; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsDiskQuotas { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance supports file based compression.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance supports file based compression; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsFileBasedCompression { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [volume dirty].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [volume dirty]; otherwise, <c>false</c>.
        /// </value>
        public bool VolumeDirty { get; set; }

        /// <summary>
        /// Gets or sets the name of the volume.
        /// </summary>
        /// <value>
        /// The name of the volume.
        /// </value>
        public string VolumeName { get; set; }

        /// <summary>
        /// Gets or sets the volume serial number.
        /// </summary>
        /// <value>
        /// The volume serial number.
        /// </value>
        public string VolumeSerialNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the LogicalDiskInfo class.
        /// </summary>
        public LogicalDiskInfo()
        {
            // These defaults stand whenever the matching property is null or not read.
            // GetLogicalDisks never sets SupportsDiskQuotas, SupportsFileBasedCompression,
            // VolumeDirty, ConfigManagerErrorCode, InstallDate, MediaType or VolumeSerialNumber.
            // Objects built there therefore report true for both support flags and false, 0 or
            // null for the rest.
            this.Availability = DeviceAvailability.Unknown;
            this.DriveType = DriveTypes.Unknown;
            // StatusInfo starts as Enabled rather than an unknown value, so a drive whose
            // StatusInfo is null reads as Enabled.
            this.StatusInfo = DriveStatusInfo.Enabled;
            this.SupportsDiskQuotas = true;
            this.SupportsFileBasedCompression = true;
        }
    }
}
