using System;
using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.SystemInfo.Models
{
    /// <summary>
    /// The NumaNode member of SYSTEM_LOGICAL_PROCESSOR_INFORMATION: the node the logical
    /// processors of the mask belong to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NumaNode
    {
        public UInt32 NodeNumber;
    }
}
