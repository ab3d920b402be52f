/*
 * Data-contract model of one physical memory module slot, holding its bank and device labels,
 * manufacturer, part number, tag, capacity, speeds and voltage. Every property is a DataMember, so
 * all of them are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Hardware.Memory
{
    /// <summary>
    /// Represents the properties of the physical memory slot.
    /// </summary>
    [DataContract]
    public class MemorySlotInfo : IMemorySlotInfo
    {
        [DataMember]
        public string BankLabel { get; set; }

        /// <summary>
        /// Held as a long, so values above int.MaxValue (2,147,483,647) still fit.
        /// </summary>
        [DataMember]
        public long Capacity { get; set; }

        [DataMember]
        public long ConfiguredClockSpeed { get; set; }

        [DataMember]
        public long ConfiguredVoltage { get; set; }

        [DataMember]
        public string DeviceLocator { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public long Speed { get; set; }

        [DataMember]
        public string Tag { get; set; }
    }
}
