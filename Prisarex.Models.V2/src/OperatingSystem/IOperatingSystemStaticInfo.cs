/*
 * Operating-system facts that stay fixed while the system runs. They cover name, architecture,
 * version, service pack, install and last boot times, memory totals and language, the last as both
 * a numeric value and text.
 */
namespace Prisarex.Models.V2.OperatingSystem
{
  public interface IOperatingSystemStaticInfo
  {
    string Architecture { get; set; }

    string Caption { get; set; }

    DateTime InstallDate { get; set; }

    DateTime LastBootTime { get; set; }

    long TotalVirtualMemory { get; set; }

    long TotalPhysicalMemory { get; set; }
    
    /// <summary>
    /// Version is numeric, while FullVersion keeps the complete version text.
    /// </summary>
    double Version { get; set; }

    string FullVersion { get; set; }

    string ServicePack { get; set; }

    int LanguageValue { get; set; }

    string Language { get; set; }

    long MaxProcessMemorySize { get; set; }
  }
}
