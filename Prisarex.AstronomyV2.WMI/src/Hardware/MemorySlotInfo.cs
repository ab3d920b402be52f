/*
 * Describes one installed memory module: capacity, socket label, speed and tag.
 */
namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class MemorySlotInfo
    {
        public long Capacity { get; set; }

        public string SocketLabel { get; set; }

        public int Speed { get; set; }

        public string Tag { get; set; }

        public MemorySlotInfo()
        {
        }
    }
}
