/*
 * Summarises installed memory as limits and totals, with one entry per slot in Slots.
 */
namespace Prisarex.Models.V2.Hardware.Memory;

public interface IMemoryInfo
{
  long MaximumMemory { get; set; }
  long TotalMemory { get; set; }
  int TotalSlots { get; set; }
  IList<IMemorySlotInfo> Slots { get; set; }
}
