using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Video;

/// <summary>
/// One video controller together with its current display mode and driver.
/// </summary>
public interface IVideoDriverInfo
{
  string AdapterDacType { get; set; }

  /// <summary>
  ///   Amount of video ram on adapter
  /// </summary>
  long AdapterRam { get; set; }

  /// <summary>
  ///   Per pixel resolution in BPP (units are bits)
  /// </summary>
  long CurrentBitsPerPixel { get; set; }

  /// <summary>
  /// Current resolution and refresh rate describe the display mode in use.
  /// </summary>
  long CurrentHorizontalResolution { get; set; }
  long CurrentNumberOfColors { get; set; }
  long CurrentRefreshRate { get; set; }
  /// <summary>
  /// Uses the CurrentScanMode type for the current scan mode.
  /// </summary>
  CurrentScanMode CurrentScanMode { get; set; }
  long CurrentVerticalResolution { get; set; }
  string DeviceId { get; set; }
  DateTime DriverDate { get; set; }
  string DriverVersion { get; set; }
  string InfFilename { get; set; }
  string InfSection { get; set; }
  string InstalledDisplayDrivers { get; set; }
  long MaxRefreshRate { get; set; }
  long MinRefreshRate { get; set; }
  string Name { get; set; }
}
