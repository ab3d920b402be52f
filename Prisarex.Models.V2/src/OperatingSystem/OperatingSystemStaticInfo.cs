/*
 * Data-contract model of the operating system: caption, architecture, numeric and full version,
 * service pack, language code and name, install and last boot times, and memory totals and limits.
 */
using System;
using System.Runtime.Serialization;

namespace Prisarex.Models.V2.OperatingSystem
{
    [DataContract]
    public class OperatingSystemStaticInfo : IOperatingSystemStaticInfo
    {
        public OperatingSystemStaticInfo()
        {
            // The "32-bit" value applies only to objects made with new. DataContractSerializer
            // skips constructors, so deserialized values come from the payload.
            Architecture = "32-bit"; // default is 32-bit, to be overwritten when 64-bit is determined
        }

        [DataMember]
        public string Architecture { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public DateTime InstallDate { get; set; }

        [DataMember]
        public DateTime LastBootTime { get; set; }

        [DataMember]
        public long TotalVirtualMemory { get; set; }

        [DataMember]
        public long TotalPhysicalMemory { get; set; }

        /// <summary>
        /// A double holds only two version parts, such as 6.1; FullVersion is a separate string.
        /// </summary>
        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string FullVersion { get; set; }

        [DataMember]
        public string ServicePack { get; set; }

        [DataMember]
        public int LanguageValue { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public long MaxProcessMemorySize { get; set; }
    }
}
