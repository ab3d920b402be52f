/*
 * Exposes the data and performance settings objects, both read-only here.
 */
namespace Prisarex.Models.V2.Processes;

public interface IProcessConfig
{
  ProcessDataConfig ProcessDataConfig { get; }
  ProcessPerfDataConfig ProcessPerfDataConfig { get; }
}
