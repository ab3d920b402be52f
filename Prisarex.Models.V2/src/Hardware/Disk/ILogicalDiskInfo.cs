using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Disk;

/// <summary>
/// One logical volume; FreeSpace and Size are longs, so volumes over two gigabytes fit.
/// </summary>
public interface ILogicalDiskInfo
{
  DeviceAvailability Availability { get; set; }

  int ConfigManagerErrorCode { get; set; }

  string Description { get; set; }

  string DeviceId { get; set; }

  /// <summary>
  /// Uses the DriveTypes enum, so any drive code not listed there has no named member.
  /// </summary>
  DriveTypes DriveType { get; set; }

  string FileSystem { get; set; }

  /// <summary>
  ///   Amount of free space
  /// </summary>
  long FreeSpace { get; set; }

  /// <summary>
  ///   Install date
  /// </summary>
  string InstallDate { get; set; }

  /// <summary>
  ///   Media type
  /// </summary>
  int MediaType { get; set; }

  /// <summary>
  ///   Name of drive
  /// </summary>
  string Name { get; set; }

  /// <summary>
  ///   The size of the drive
  /// </summary>
  long Size { get; set; }

  /// <summary>
  ///   Drive status
  /// </summary>
  DriveStatusInfo StatusInfo { get; set; }

  /// <summary>
  ///   Drive quotas
  /// </summary>
  bool SupportsDiskQuotas { get; set; }

  /// <summary>
  ///   Supports file-based compression
  /// </summary>
  bool SupportsFileBasedCompression { get; set; }

  /// <summary>
  /// A dirty volume is one that the file system has flagged for checking.
  /// </summary>
  bool VolumeDirty { get; set; }

  /// <summary>
  ///   Volume name label
  /// </summary>
  string VolumeName { get; set; }

  /// <summary>
  ///   Volume serial number
  /// </summary>
  string VolumeSerialNumber { get; set; }
}
