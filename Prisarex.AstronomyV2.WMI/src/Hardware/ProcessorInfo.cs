/*
 * Summarizes the system's processors: architecture, core and logical processor counts, identity
 * strings and clock speed.
 */
namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class ProcessorInfo
    {
        public string Architecture { get; set; }

        public int Cores { get; set; }

        public int Count { get; set; }

        public bool IsHyperThreaded { get; set; }

        public int LogicalProcessors { get; set; }

        public string Manufacturer { get; set; }

        public string Name { get; set; }

        public string ProcessorID { get; set; }

        public string SocketDesignation { get; set; }

        public int Speed { get; set; }

        public string UniqueID { get; set; }

        public ProcessorInfo()
        {
            // Architecture defaults to x86; ProcessorInfoCollection selects AddressWidth rather
            // than an architecture string.
            Architecture = "x86";
        }
    }
}
