/*
 * Performance counters for one process. It adds handle, I/O rate, page-fault, page-file, pool,
 * private, virtual and working-set figures, plus thread count, to IProcessInfoBase. Most byte
 * figures are long, while the pool sizes and the handle, thread and page-fault counts are int.
 */
namespace Prisarex.Models.V2.Processes;

public interface IProcessPerfDataInfo : IProcessInfoBase
{
  int HandleCount { get; set; }
  long IODataBytesPerSec { get; set; }
  long IODataOperationsPerSec { get; set; }
  long IOOtherBytesPerSec { get; set; }
  long IOOtherOperationsPerSec { get; set; }
  long IOReadBytesPerSec { get; set; }
  long IOReadOperationsPerSec { get; set; }
  long IOWriteBytesPerSec { get; set; }
  long IOWriteOperationsPerSec { get; set; }
  int PageFaultsPerSec { get; set; }
  long PageFileBytes { get; set; }
  long PageFileBytesPeak { get; set; }
  int PoolNonpagedBytes { get; set; }
  int PoolPagedBytes { get; set; }
  long PrivateBytes { get; set; }
  int ThreadCount { get; set; }
  long VirtualBytes { get; set; }
  long VirtualBytesPeak { get; set; }
  long WorkingSet { get; set; }
  long WorkingSetPeak { get; set; }
  long WorkingSetPrivate { get; set; }
}
