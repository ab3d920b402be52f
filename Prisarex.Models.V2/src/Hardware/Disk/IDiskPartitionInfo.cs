/*
 * Describes one disk partition: its place on the disk by index and starting offset, its size and
 * boot flags, and the logical disk it maps to through AssociatedLogicalDisk.
 */
namespace Prisarex.Models.V2.Hardware.Disk;

public interface IDiskPartitionInfo
{
  long BlockSize { get; set; }
  bool Bootable { get; set; }
  string Description { get; set; }
  string DeviceId { get; set; }
  int DiskIndex { get; set; }
  int Index { get; set; }
  bool PrimaryPartition { get; set; }
  long Size { get; set; }
  long StartingOffset { get; set; }
  string Type { get; set; }

  ILogicalDiskInfo AssociatedLogicalDisk { get; set; }
}
