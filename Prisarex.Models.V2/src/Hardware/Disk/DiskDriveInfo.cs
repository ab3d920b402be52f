using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Disk
{
    /// <summary>
    /// Represents the properties of a physical hard drive.
    /// </summary>
    [DataContract]
    public class DiskDriveInfo : IDiskDriveInfo
    {
        /// <summary>
        /// Availability starts as Unknown and StatusInfo as Enabled. These defaults apply only to
        /// instances built in code.
        /// </summary>
        public DiskDriveInfo()
        {
            Availability = DeviceAvailability.Unknown;
            StatusInfo = DriveStatusInfo.Enabled;
        }

        /// <summary>
        /// Gets or sets a drive index value.
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the device identification.
        /// </summary>
        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the device availability and status.
        /// </summary>
        [DataMember]
        public DeviceAvailability Availability { get; set; }

        /// <summary>
        /// Gets or sets the number of bytes per sector.
        /// </summary>
        [DataMember]
        public int BytesPerSector { get; set; }

        /// <summary>
        /// Gets or sets the Device Manager error code of this device.
        /// </summary>
        [DataMember]
        public int ConfigManagerErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the size of the physical media in the drive. This property
        /// does not always indicate capacity.
        /// </summary>
        [DataMember]
        public long Size { get; set; }

        /// <summary>
        /// Gets or sets the status information for the device.
        /// </summary>
        [DataMember]
        public DriveStatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer serial number of the hardware
        /// device.
        /// </summary>
        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the firmware revision of a disk drive.
        /// </summary>
        [DataMember]
        public string FirmwareRevision { get; set; }

        /// <summary>
        /// Gets or sets the SCSI bus number of the disk drive.
        /// </summary>
        [DataMember]
        public int ScsiBus { get; set; }

        /// <summary>
        /// Gets or sets the SCSI logical unit number (LUN) of the disk drive.
        /// </summary>
        [DataMember]
        public int ScsiLogicalUnit { get; set; }

        /// <summary>
        /// Gets or sets the SCSI port number of the disk drive.
        /// </summary>
        [DataMember]
        public int ScsiPort { get; set; }

        /// <summary>
        /// Gets or sets the SCSI target ID of the disk drive.
        /// </summary>
        [DataMember]
        public int ScsiTargetId { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer and model number of the disk drive.
        /// </summary>
        [DataMember]
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the interface type of the physical disk drive.
        /// </summary>
        [DataMember]
        public string InterfaceType { get; set; }

        /// <summary>
        /// Gets or sets the media type of the physical disk drive.
        /// </summary>
        [DataMember]
        public string MediaType { get; set; }

        /// <summary>
        /// Gets or sets the total number of cylinders on the physical disk drive.
        /// </summary>
        [DataMember]
        public long TotalCylinders { get; set; }

        /// <summary>
        /// Gets or sets the total number of heads on the disk drive.
        /// </summary>
        [DataMember]
        public int TotalHeads { get; set; }

        /// <summary>
        /// Gets or sets the number of sectors per track on the physical disk drive.
        /// </summary>
        [DataMember]
        public int SectorsPerTrack { get; set; }

        /// <summary>
        /// Gets or sets the total number of sectors on the physical disk drive.
        /// </summary>
        [DataMember]
        public long TotalSectors { get; set; }

        /// <summary>
        /// Gets or sets the total number of tracks on the physical disk drive.
        /// </summary>
        [DataMember]
        public long TotalTracks { get; set; }

        /// <summary>
        /// Gets or sets the total number of tracks on 1 cylinder on the physical disk drive.
        /// </summary>
        [DataMember]
        public int TracksPerCylinder { get; set; }

        /// <summary>
        /// Gets or sets the enumerable list of available <see cref="DiskPartitionInfo"/> models.
        /// </summary>
        [DataMember]
        public IList<IDiskPartitionInfo> Partitions { get; set; }
    }
}
