using System;
using System.Runtime.Serialization;
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Network
{
    /// <summary>
    /// One network adapter device (Win32_NetworkAdapter).
    /// </summary>
    [DataContract]
    public class NetworkAdapterInfo : INetworkAdapterInfo
    {
        public NetworkAdapterInfo()
        {
            Availability = DeviceAvailability.Unknown;
        }

        [DataMember]
        public string AdapterType { get; set; }

        [DataMember]
        public int AdapterTypeId { get; set; }

        [DataMember]
        public DeviceAvailability Availability { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public int InterfaceIndex { get; set; }

        [DataMember]
        public string MacAddress { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string NetConnectionId { get; set; }

        [DataMember]
        public int NetConnectionStatus { get; set; }

        [DataMember]
        public bool NetEnabled { get; set; }

        [DataMember]
        public string PnpDeviceId { get; set; }

        [DataMember]
        public bool PhysicalAdapter { get; set; }

        [DataMember]
        public long Speed { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public DateTime TimeOfLastReset { get; set; }
    }
}
