/*
 * System memory and process figures that change while the system runs, kept apart from
 * IOperatingSystemStaticInfo.
 */
namespace Prisarex.Models.V2.OperatingSystem
{
  public interface IOperatingSystemDynamicInfo
  {
    long FreePhysicalMemory { get; set; }
    long FreeSpaceInPagingFiles { get; set; }
    long FreeVirtualMemory { get; set; }
    long SizeStoredInPagingFiles { get; set; }
    int NumberOfProcesses { get; set; }
  }
}
