/*
 * Pairs a DeviceId with a Drive string, which is one mapping between a partition and a logical
 * disk.
 */
namespace Prisarex.Models.V2.Hardware.Disk;

public interface ILogicalDiskToPartitionInfo
{
  string DeviceId { get; set; }
  string Drive { get; set; }
}
