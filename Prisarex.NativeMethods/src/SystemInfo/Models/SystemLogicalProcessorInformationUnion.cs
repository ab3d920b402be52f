using System;
using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.SystemInfo.Models
{
    /// <summary>
    /// All members share offset 0, so only the one that matches the record's relationship kind
    /// holds meaningful data. The two reserved fields pad the union to 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct SystemLogicalProcessorInformationUnion
    {
        [FieldOffset(0)]
        public ProcessorCore ProcessorCore;
        [FieldOffset(0)]
        public NumaNode NumaNode;
        [FieldOffset(0)]
        public CacheDescriptor Cache;
        [FieldOffset(0)]
        private UInt64 Reserved1;
        [FieldOffset(8)]
        private UInt64 Reserved2;
    }
}
