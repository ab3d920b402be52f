using System.Collections.Generic;
using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    /// <summary>
    /// Holds one physical disk (Win32_DiskDrive). Partitions is filled by the caller from the
    /// disk's DiskPartitionInfo entries.
    /// </summary>
    public class DiskDriveInfo
    {
        public int Index { get; set; }

        public DeviceAvailability Availability { get; set; }

        public string DeviceId { get; set; }

        public string SerialNumber { get; set; }

        public long Size { get; set; }

        public string Model { get; set; }

        public string InterfaceType { get; set; }

        public string MediaType { get; set; }

        public List<DiskPartitionInfo> Partitions { get; set; }

        public DiskDriveInfo()
        {
            Availability = DeviceAvailability.Unknown;
        }
    }
}
