/*
 * Describes one network adapter's hardware identity, connection and link state.
 * INetworkAdapterConfigurationInfo carries the same Index and InterfaceIndex fields, so the
 * hardware record and the configuration record can be matched on them.
 */
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Network;

public interface INetworkAdapterInfo
{
  string AdapterType { get; set; }
  int AdapterTypeId { get; set; }
  DeviceAvailability Availability { get; set; }
  int Index { get; set; }
  int InterfaceIndex { get; set; }
  string MacAddress { get; set; }
  string Manufacturer { get; set; }
  string Name { get; set; }
  string NetConnectionId { get; set; }
  int NetConnectionStatus { get; set; }
  bool NetEnabled { get; set; }
  string PnpDeviceId { get; set; }
  bool PhysicalAdapter { get; set; }
  long Speed { get; set; }
  string Status { get; set; }
  DateTime TimeOfLastReset { get; set; }
}
