/*
 * Selects which process performance counters to collect, with one bool per counter. Most names
 * match properties of IProcessPerfDataInfo or IProcessInfoBase, so a true flag stands for the
 * counter of that name. Setting a flag to false leaves that counter out.
 */
namespace Prisarex.Models.V2.Processes;

public interface IProcessPerfDataConfig
{
  bool Name { get; set; }
  bool Description { get; set; }
  bool ElapsedTime { get; set; }
  bool HandleCount { get; set; }
  bool IDProcess { get; set; }
  bool IODataBytesPerSec { get; set; }
  bool IODataOperationsPerSec { get; set; }
  bool IOOtherBytesPerSec { get; set; }
  bool IOOtherOperationsPerSec { get; set; }
  bool IOReadBytesPerSec { get; set; }
  bool IOReadOperationsPerSec { get; set; }
  bool IOWriteBytesPerSec { get; set; }
  bool IOWriteOperationsPerSec { get; set; }
  bool PageFileBytes { get; set; }
  bool PageFileBytesPeak { get; set; }
  bool PageFaultsPerSec { get; set; }
  bool PercentPrivilegedTime { get; set; }
  bool PercentProcessorTime { get; set; }
  bool PercentUserTime { get; set; }
  bool PoolNonpagedBytes { get; set; }
  bool PoolPagedBytes { get; set; }
  bool PriorityBase { get; set; }
  bool PrivateBytes { get; set; }
  bool ThreadCount { get; set; }
  /// <summary>
  /// The underscore and casing differ from TimestampSys100Ns on the info types, so a search for one
  /// name will not find the other.
  /// </summary>
  bool Timestamp_Sys100NS { get; set; }
  bool VirtualBytes { get; set; }
  bool VirtualBytesPeak { get; set; }
  bool WorkingSet { get; set; }
  bool WorkingSetPeak { get; set; }
  bool WorkingSetPrivate { get; set; }
  bool WorkingSetShared { get; set; }
}
