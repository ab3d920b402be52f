/*
 * Holds the fields shared by per-process performance rows and per-thread rows. GetProcessPerfData
 * and GetThreadData fill them by parsing the WMI values' text, without any unit conversion.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public class ProcessInfoBase
    {
        public int IDProcess { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Unsigned to match the ulong parsing in ProcessOperation; text that does not parse stores
        /// 0.
        /// </summary>
        public ulong ElapsedTime { get; set; }
        public int PriorityBase { get; set; }
        public long PercentPrivilegedTime { get; set; }
        public long PercentProcessorTime { get; set; }
        public long PercentUserTime { get; set; }
        public ulong TimestampSys100Ns { get; set; }
        public ulong TimestampObject { get; set; }
    }
}
