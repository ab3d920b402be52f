using System;

namespace Prisarex.AstronomyV2.WMI.OperatingSystem
{
    /// <summary>
    /// GetDynamicOsValues fills only FreePhysicalMemory and FreeVirtualMemory. CurrentDateTime
    /// stays DateTime.MinValue and the numeric fields stay 0.
    /// </summary>
    public class OperatingSystemDynamicInfo
    {
        /// <summary>
        /// Current date and time on the operating system.
        /// </summary>
        public DateTime CurrentDateTime { get; set; }

        /// <summary>
        /// Amount of physical memory that is available for use by the operating system.
        /// </summary>
        public long FreePhysicalMemory { get; set; }

        public long FreeSpaceInPagingFiles { get; set; }

        /// <summary>
        /// Amount of virtual memory available.
        /// </summary>
        public long FreeVirtualMemory { get; set; }

        /// <summary>
        /// Total number of kilobytes that can be stored in the operating system paging files.
        /// </summary>
        public long SizeStoredInPagingFiles { get; set; }

        /// <summary>
        /// Number of process contexts currently loaded or running on the operating system.
        /// </summary>
        public int NumberOfProcesses { get; set; }

        public OperatingSystemDynamicInfo()
        {
        }
    }
}
