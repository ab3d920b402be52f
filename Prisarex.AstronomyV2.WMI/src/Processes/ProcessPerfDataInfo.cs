/*
 * Represents one performance row per process, extending ProcessInfoBase with handle, I/O, paging,
 * pool, memory and thread counts. GetProcessPerfData fills each field only when its
 * ProcessPerfDataConfig flag is on and WMI returns a non-null value that parses; otherwise the
 * field stays 0.
 */
using System.Runtime.CompilerServices;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public class ProcessPerfDataInfo : ProcessInfoBase
    {
        public int HandleCount { get; set; }

        /// <summary>
        /// The I/O rates are stored as the raw numbers WMI returns, with no conversion to a
        /// per-second figure here.
        /// </summary>
        public long IODataBytesPerSec { get; set; }
        public long IODataOperationsPerSec { get; set; }
        public long IOOtherBytesPerSec { get; set; }
        public long IOOtherOperationsPerSec { get; set; }
        public long IOReadBytesPerSec { get; set; }
        public long IOReadOperationsPerSec { get; set; }
        public long IOWriteBytesPerSec { get; set; }
        public long IOWriteOperationsPerSec { get; set; }

        public int PageFaultsPerSec { get; set; }
        public long PageFileBytes { get; set; }
        public long PageFileBytesPeak { get; set; }
        public int PoolNonpagedBytes { get; set; }
        public int PoolPagedBytes { get; set; }
        public long PrivateBytes { get; set; }
        public int ThreadCount { get; set; }
        public long VirtualBytes { get; set; }
        public long VirtualBytesPeak { get; set; }

        public long WorkingSet { get; set; }
        public long WorkingSetPeak { get; set; }
        /// <summary>
        /// Stays 0 unless the winver passed to GetProcessPerfData is at least 6.
        /// </summary>
        public long WorkingSetPrivate { get; set; }
    }
}
