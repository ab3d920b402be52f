/*
 * A snapshot of system memory counters for available, cache, committed, pool and system code and
 * driver memory. TimestampSys100Ns is in 100-nanosecond units, so two snapshots can be placed in
 * time against each other.
 */
namespace Prisarex.Models.V2.Hardware.Memory;

public interface IMemoryUsageInfo
{
  long AvailableBytes { get; set; }
  long CacheBytes { get; set; }
  long CacheBytesPeak { get; set; }
  long CommittedBytes { get; set; }
  long CommitLimit { get; set; }
  long PoolNonpagedBytes { get; set; }
  long PoolPagedBytes { get; set; }
  long PoolPagedResidentBytes { get; set; }
  long SystemCacheResidentBytes { get; set; }
  long SystemCodeResidentBytes { get; set; }
  long SystemCodeTotalBytes { get; set; }
  long SystemDriverResidentBytes { get; set; }
  long SystemDriverTotalBytes { get; set; }
  ulong TimestampSys100Ns { get; set; }
}
