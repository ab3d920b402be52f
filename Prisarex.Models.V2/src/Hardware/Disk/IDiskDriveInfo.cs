/*
 * Describes one physical disk drive: its identity, SCSI address, geometry, size and status, plus
 * the partitions it holds. Partitions holds IDiskPartitionInfo entries, and each of those can
 * point on to a logical disk. Together they form a chain from drive to partition to volume.
 */
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Disk;

public interface IDiskDriveInfo
{
  int Index { get; set; }
  string DeviceId { get; set; }
  DeviceAvailability Availability { get; set; }
  int BytesPerSector { get; set; }
  int ConfigManagerErrorCode { get; set; }
  /// <summary>
  /// A long holds byte counts past int's limit of about 2.1 billion; a 500 GB disk needs it.
  /// </summary>
  long Size { get; set; }
  DriveStatusInfo StatusInfo { get; set; }
  string SerialNumber { get; set; }
  string FirmwareRevision { get; set; }
  int ScsiBus { get; set; }
  int ScsiLogicalUnit { get; set; }
  int ScsiPort { get; set; }
  int ScsiTargetId { get; set; }
  string Model { get; set; }
  string InterfaceType { get; set; }
  string MediaType { get; set; }
  long TotalCylinders { get; set; }
  int TotalHeads { get; set; }
  int SectorsPerTrack { get; set; }
  long TotalSectors { get; set; }
  long TotalTracks { get; set; }
  int TracksPerCylinder { get; set; }
  IList<IDiskPartitionInfo> Partitions { get; set; }
}
