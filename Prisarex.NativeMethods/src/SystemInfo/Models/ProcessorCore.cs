using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.SystemInfo.Models
{
    /// <summary>
    /// The ProcessorCore member of SYSTEM_LOGICAL_PROCESSOR_INFORMATION: Flags is 1 when the
    /// logical processors of the mask share one core's functional units (hyper-threading).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProcessorCore
    {
        public byte Flags;
    }
}
