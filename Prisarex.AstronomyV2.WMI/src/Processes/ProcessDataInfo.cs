/*
 * Holds one process's fields as copied by ProcessOperation.GetProcessData, with one instance per
 * WMI object that the caller's searcher returns. A field is filled only when its ProcessDataConfig
 * flag is set and the WMI value is not null. Otherwise strings stay null and numbers stay 0, so 0
 * cannot tell "not requested" apart from "really zero".
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public class ProcessDataInfo
    {
        public string CommandLine { get; set; }
        public string Description { get; set; }
        public string ExecutablePath { get; set; }
        /// <summary>
        /// Handle is kept as the string form of the WMI value, unlike ProcessId, which is parsed to
        /// int.
        /// </summary>
        public string Handle { get; set; }
        public long KernelModeTime { get; set; }
        /// <summary>
        /// Stays 0 when the WMI text is not a valid int, including values beyond int range.
        /// </summary>
        public int MaximumWorkingSetSize { get; set; }
        public int MinimumWorkingSetSize { get; set; }
        public string Name { get; set; }
        public long OtherOperationCount { get; set; }
        public long OtherTransferCount { get; set; }
        public int PageFaults { get; set; }
        public int ParentProcessId { get; set; }
        public int ProcessId { get; set; }
        public int QuotaNonPagedPoolUsage { get; set; }
        public int QuotaPagedPoolUsage { get; set; }
        public int QuotaPeakNonPagedPoolUsage { get; set; }
        public int QuotaPeakPagedPoolUsage { get; set; }
        public long ReadOperationCount { get; set; }
        public long ReadTransferCount { get; set; }
        public long UserModeTime { get; set; }
        public long WriteOperationCount { get; set; }
        public long WriteTransferCount { get; set; }
    }
}
