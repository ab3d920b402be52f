/*
 * One module loaded in a process, adding file path, base address, handle and owning ProcessId.
 */
namespace Prisarex.Models.V2.Processes;

public interface IModuleInfo : IProcessInfoBase
{
  string FilePath { get; set; }
  ulong BaseAddress { get; set; }
  int Handle { get; set; }
  int ProcessId { get; set; }
}
