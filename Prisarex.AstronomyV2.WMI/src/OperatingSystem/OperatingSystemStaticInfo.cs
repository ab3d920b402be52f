using System;

namespace Prisarex.AstronomyV2.WMI.OperatingSystem
{
    /// <summary>
    /// Enumerates the static OperatingSystem properties
    /// </summary>
    public class OperatingSystemStaticInfo
    {
        /// <summary>
        /// The architecture of the OS
        /// </summary>
        public string Architecture { get; set; }

        /// <summary>
        /// The caption of the OS
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The timezone this OS was installed for
        /// </summary>
        public int CurrentTimeZone { get; set; }

        /// <summary>
        /// The date during which the OS was installed
        /// </summary>
        public DateTime InstallDate { get; set; }

        /// <summary>
        /// The localtime when the OS was last booted
        /// </summary>
        public DateTime LastBootTime { get; set; }

        /// <summary>
        /// Is PAE (Physical Address Extension) enabled?
        /// </summary>
        public bool PaeEnabled { get; set; }

        /// <summary>
        /// The registered user name of the user during installation
        /// </summary>
        public string RegisteredUser { get; set; }

        /// <summary>
        /// The total virtual memory in the OS
        /// </summary>
        public long TotalVirtualMemory { get; set; }

        /// <summary>
        /// The total physical memory in the OS
        /// </summary>
        public long TotalPhysicalMemory { get; set; }

        /// <summary>
        /// The operating system version
        /// </summary>
        public double Version { get; set; }

        /// <summary>
        /// The full version of the operating system
        /// </summary>
        public string FullVersion { get; set; }

        /// <summary>
        /// ServicePack stays null when CSDVersion is absent. TotalPhysicalMemory and
        /// TotalVirtualMemory are filled from the kilobyte-based WMI sizes.
        /// </summary>
        public string ServicePack { get; set; }

        /// <summary>
        /// Language is "" when the code is unknown and no registry subkey matches.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// GetStaticOsValues does not set MaxProcessMemorySize, CurrentTimeZone, PaeEnabled or
        /// RegisteredUser, so they keep their defaults.
        /// </summary>
        public long MaxProcessMemorySize { get; set; }

        /// <summary>
        /// This default stays when the target reports no OSArchitecture.
        /// </summary>
        public OperatingSystemStaticInfo()
        {
            Architecture = "32-bit";
        }
    }
}
