using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Hardware.Memory
{
    /// <summary>
    /// Represents the installed physical memory of a system.
    /// </summary>
    [DataContract]
    public class MemoryInfo : IMemoryInfo
    {
        /// <summary>
        /// Slots starts as an empty list, so adding to it never needs a null check after
        /// construction. A deserialized instance gets whatever list the data contains.
        /// </summary>
        public MemoryInfo()
        {
            Slots = new List<IMemorySlotInfo>();
        }

        /// <summary>
        /// Gets or sets the maximum memory supported by the system.
        /// </summary>
        [DataMember]
        public long MaximumMemory { get; set; }

        /// <summary>
        /// Gets or sets the total usable memory of the system.
        /// </summary>
        [DataMember]
        public long TotalMemory { get; set; }

        /// <summary>
        /// Gets or sets the total number of usable memory slots of the system.
        /// </summary>
        [DataMember]
        public int TotalSlots { get; set; }

        /// <summary>
        /// Gets or sets the enumerable list of <see cref="MemorySlotInfo"/> models.
        /// </summary>
        [DataMember]
        public IList<IMemorySlotInfo> Slots { get; set; }
    }
}
