using System;
using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.SystemInfo.Models
{
    /// <summary>
    /// CACHE_DESCRIPTOR: one processor cache (level 1 to 3) and its geometry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CacheDescriptor
    {
        public byte Level;
        public byte Associativity;
        public UInt16 LineSize;
        public UInt32 Size;
        public ProcessorCacheType Type;
    }

    /// <summary>
    /// PROCESSOR_CACHE_TYPE.
    /// </summary>
    public enum ProcessorCacheType : uint
    {
        CacheUnified = 0,
        CacheInstruction = 1,
        CacheData = 2,
        CacheTrace = 3
    }
}
