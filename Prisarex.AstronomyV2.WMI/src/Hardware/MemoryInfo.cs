/*
 * Aggregates memory capacity figures and a per-slot list; the constructor gives Slots an empty
 * list, so it starts empty rather than null.
 */
using System.Collections.Generic;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class MemoryInfo
    {
        public List<MemorySlotInfo> Slots { get; set; }

        public long MaximumMemory { get; set; }

        public long TotalMemory { get; set; }

        public int TotalSlots { get; set; }

        public MemoryInfo()
        {
            Slots = new List<MemorySlotInfo>();
        }
    }
}
