/*
 * Describes the installed processors: model, maker, identity, speed and L2 and L3 cache sizes.
 * Count, Cores and LogicalProcessors give separate totals. IsHyperThreaded is stored as its own
 * flag rather than worked out from those totals.
 */
namespace Prisarex.Models.V2.Hardware.Processor
{
  public interface IProcessorInfo
  {
    string Architecture { get; set; }
    int Cores { get; set; }
    int Count { get; set; }
    bool IsHyperThreaded { get; set; }
    long L2CacheSize { get; set; }
    long L3CacheSize { get; set; }
    int LogicalProcessors { get; set; }
    string Manufacturer { get; set; }
    string Name { get; set; }
    string ProcessorId { get; set; }
    int Revision { get; set; }
    string SocketDesignation { get; set; }
    int Speed { get; set; }
    string UniqueId { get; set; }
  }
}
