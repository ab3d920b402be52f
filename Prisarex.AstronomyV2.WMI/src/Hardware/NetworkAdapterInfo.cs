/*
 * Describes one network adapter's identity, connection state and speed, as read from
 * Win32_NetworkAdapter.
 */
using System;
using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class NetworkAdapterInfo
    {
        public string AdapterType { get; set; }

        public int AdapterTypeID { get; set; }

        public DeviceAvailability Availability { get; set; }

        public int Index { get; set; }

        public int InterfaceIndex { get; set; }
        
        public string MacAddress { get; set; }

        public string Manufacturer { get; set; }

        public string Name { get; set; }

        public string NetConnectionID { get; set; }

        public int NetConnectionStatus { get; set; }

        public bool NetEnabled { get; set; }

        public string PnpDeviceID { get; set; }

        public bool PhysicalAdapter { get; set; }

        public long Speed { get; set; }

        public string Status { get; set; }

        public DateTime TimeOfLastReset { get; set; }

        public NetworkAdapterInfo()
        {
            // The constructor sets AdapterTypeID to -1 rather than 0, Availability to Running and
            // PhysicalAdapter to true. The pre-6.0 query in NetworkAdapterInfoCollection selects
            // neither PhysicalAdapter nor NetEnabled, and neither query selects AdapterTypeID.
            AdapterTypeID = -1;
            Availability = DeviceAvailability.Running;
            PhysicalAdapter = true;
        }
    }
}
