/*
 * One thread's counters, adding its id, state, wait reason, current priority and start address.
 */
namespace Prisarex.Models.V2.Processes;

public interface IThreadInfo : IProcessInfoBase
{
  string Caption { get; set; }
  long ContextSwitchesPerSec { get; set; }
  long IdThread { get; set; }
  int PriorityCurrent { get; set; }
  long StartAddress { get; set; }
  int ThreadState { get; set; }
  int ThreadWaitReason { get; set; }
}
