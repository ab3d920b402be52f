/*
 * Pairs one process's general data with its performance data, both read-only here.
 */
namespace Prisarex.Models.V2.Processes;

public interface IProcessInfo
{
  IProcessDataInfo ProcessDataInfo { get; }
  IProcessPerfDataInfo ProcessPerfDataInfo { get; }
}
