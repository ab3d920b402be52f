/*
 * Carries one sample of the raw counters selected from Win32_PerfRawData_PerfOS_Memory, plus that
 * sample's Timestamp_Sys100NS value.
 */
namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class MemoryUsageInfo
    {
        public long AvailableBytes { get; set; }

        public long CacheBytes { get; set; }

        public long CacheBytesPeak { get; set; }

        public long CommittedBytes { get; set; }

        public long CommitLimit { get; set; }

        public long PoolNonpagedBytes { get; set; }

        public long PoolPagedBytes { get; set; }

        public long PoolPagedResidentBytes { get; set; }

        public long SystemCacheResidentBytes { get; set; }

        public long SystemCodeResidentBytes { get; set; }

        public long SystemCodeTotalBytes { get; set; }

        public long SystemDriverResidentBytes { get; set; }

        public long SystemDriverTotalBytes { get; set; }

        /// <summary>
        /// The ulong type matches the timestamp parameters of MSPerformanceAlgorithms, so two
        /// samples can be fed to its calculations.
        /// </summary>
        public ulong TimestampSys100Ns { get; set; }

        public MemoryUsageInfo()
        {
        }
    }
}
