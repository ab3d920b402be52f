/*
 * Describes one memory module slot. It records location labels, maker and part data, capacity, and
 * both rated and configured speed and voltage.
 */
namespace Prisarex.Models.V2.Hardware.Memory;

public interface IMemorySlotInfo
{
  string BankLabel { get; set; }
  long Capacity { get; set; }
  long ConfiguredClockSpeed { get; set; }
  long ConfiguredVoltage { get; set; }
  string DeviceLocator { get; set; }
  string Manufacturer { get; set; }
  string PartNumber { get; set; }
  long Speed { get; set; }
  string Tag { get; set; }
}
