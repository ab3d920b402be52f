/*
 * Data-contract model of a video adapter and its driver: DAC type, adapter RAM, current
 * resolution, color count and bits per pixel, refresh rates and scan mode, plus driver date,
 * version, INF file and section, and installed display drivers.
 */
using System;
using System.Runtime.Serialization;
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Video
{
    [DataContract]
    public class VideoDriverInfo : IVideoDriverInfo
    {
        [DataMember]
        public string AdapterDacType { get; set; }

        [DataMember]
        public long AdapterRam { get; set; }

        [DataMember]
        public long CurrentBitsPerPixel { get; set; }

        [DataMember]
        public long CurrentHorizontalResolution { get; set; }

        [DataMember]
        public long CurrentNumberOfColors { get; set; }

        [DataMember]
        public long CurrentRefreshRate { get; set; }

        /// <summary>
        /// CurrentScanMode has no zero member, so an instance that never sets this property holds
        /// 0, which matches no named scan mode.
        /// </summary>
        [DataMember]
        public CurrentScanMode CurrentScanMode { get; set; }

        [DataMember]
        public long CurrentVerticalResolution { get; set; }

        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// A DateTime, so a driver date that is never set reads as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime DriverDate { get; set; }

        [DataMember]
        public string DriverVersion { get; set; }

        [DataMember]
        public string InfFilename { get; set; }

        [DataMember]
        public string InfSection { get; set; }

        [DataMember]
        public string InstalledDisplayDrivers { get; set; }

        [DataMember]
        public long MaxRefreshRate { get; set; }

        [DataMember]
        public long MinRefreshRate { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
