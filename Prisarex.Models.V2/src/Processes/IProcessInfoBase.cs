/*
 * Fields shared by process performance, thread and module records: identity, base priority, CPU
 * time percentages, elapsed time and two timestamps.
 */
namespace Prisarex.Models.V2.Processes;

public interface IProcessInfoBase
{
  int IDProcess { get; set; }
  string Name { get; set; }
  string Description { get; set; }
  ulong ElapsedTime { get; set; }
  int PriorityBase { get; set; }
  long PercentPrivilegedTime { get; set; }
  long PercentProcessorTime { get; set; }
  long PercentUserTime { get; set; }
  ulong TimestampSys100Ns { get; set; }
  ulong TimestampObject { get; set; }
}
