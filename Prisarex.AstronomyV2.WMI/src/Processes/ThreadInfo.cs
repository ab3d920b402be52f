/*
 * Represents one thread row from GetThreadData, adding thread id, current priority, state, wait
 * reason, start address and context-switch count to the shared process fields.
 */
using System.Runtime.CompilerServices;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public class ThreadInfo : ProcessInfoBase
    {
        public string Caption { get; set; }
        public long ContextSwitchesPerSec { get; set; }
        public long IDThread { get; set; }
        public int PriorityCurrent { get; set; }
        public long StartAddress { get; set; }
        public int ThreadState { get; set; }
        public int ThreadWaitReason { get; set; }
    }
}
