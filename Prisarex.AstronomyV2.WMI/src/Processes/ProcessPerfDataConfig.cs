/*
 * Holds one switch per performance property. GetProcessPerfData copies a field only when its flag
 * is true, and ProcessPerfDataCollection also passes this object to
 * GeneralOperation.BuildWMIQueryFromConfig when it builds a single-process query. Every flag
 * defaults to false, so a new instance copies nothing and each row keeps default values.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public class ProcessPerfDataConfig
    {
        public bool Description { get; set; }
        public bool ElapsedTime { get; set; }
        public bool HandleCount { get; set; }
        public bool IDProcess { get; set; }
        public bool IODataBytesPerSec { get; set; }
        public bool IODataOperationsPerSec { get; set; }
        public bool IOOtherBytesPerSec { get; set; }
        public bool IOOtherOperationsPerSec { get; set; }
        public bool IOReadBytesPerSec { get; set; }
        public bool IOReadOperationsPerSec { get; set; }
        public bool IOWriteBytesPerSec { get; set; }
        public bool IOWriteOperationsPerSec { get; set; }
        public bool Name { get; set; }
        public bool PageFaultsPerSec { get; set; }
        public bool PageFileBytes { get; set; }
        public bool PageFileBytesPeak { get; set; }
        public bool PercentPrivilegedTime { get; set; }
        public bool PercentProcessorTime { get; set; }
        public bool PercentUserTime { get; set; }
        public bool PoolNonpagedBytes { get; set; }
        public bool PoolPagedBytes { get; set; }
        public bool PriorityBase { get; set; }
        public bool PrivateBytes { get; set; }
        public bool ThreadCount { get; set; }
        /// <summary>
        /// The underscored names match the WMI property names that GetProcessPerfData reads, while
        /// the ProcessInfoBase properties they fill use TimestampSys100Ns and TimestampObject.
        /// </summary>
        public bool Timestamp_Sys100NS { get; set; }
        public bool Timestamp_Object { get; set; }
        public bool VirtualBytes { get; set; }
        public bool VirtualBytesPeak { get; set; }
        public bool WorkingSet { get; set; }
        public bool WorkingSetPeak { get; set; }
        /// <summary>
        /// Needs both this flag and a winver of 6 or higher in GetProcessPerfData before the value
        /// is read.
        /// </summary>
        public bool WorkingSetPrivate { get; set; }
    }
}
