/*
 * Selects which process data fields to collect. Each bool member shares its name with a property
 * of IProcessDataInfo, so one flag stands for one field. Setting a flag to false leaves that field
 * out of the selection.
 */
namespace Prisarex.Models.V2.Processes;

public interface IProcessDataConfig
{
  bool Description { get; set; }
  bool CommandLine { get; set; }
  bool ExecutablePath { get; set; }
  bool Handle { get; set; }
  bool KernelModeTime { get; set; }
  bool MaximumWorkingSetSize { get; set; }
  bool MinimumWorkingSetSize { get; set; }
  bool Name { get; set; }
  bool OtherOperationCount { get; set; }
  bool OtherTransferCount { get; set; }
  bool PageFaults { get; set; }
  bool ParentProcessId { get; set; }
  bool ProcessId { get; set; }
  bool ProcessorAffinity { get; set; }
  bool QuotaNonPagedPoolUsage { get; set; }
  bool QuotaPagedPoolUsage { get; set; }
  bool QuotaPeakNonPagedPoolUsage { get; set; }
  bool QuotaPeakPagedPoolUsage { get; set; }
  bool ReadOperationCount { get; set; }
  bool ReadTransferCount { get; set; }
  /// <summary>
  /// Unlike the other members, SessionId holds a number rather than a bool.
  /// </summary>
  int SessionId { get; set; }
  bool Status { get; set; }
  bool WriteOperationCount { get; set; }
  bool WriteTransferCount { get; set; }
  bool UserModeTime { get; set; }
}
