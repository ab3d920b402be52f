using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.TerminalServices.Models
{
    /// <summary>
    /// Every string is read as an ANSI pointer into the native buffer, so the buffer must be copied
    /// before WTSFreeMemory is called.
    /// </summary>
    public struct WtsSessionInfo
    {
        public uint ExecEnvId;
        public WtsConnectionStateType State;
        public uint SessionId;
        [MarshalAs(UnmanagedType.LPStr)]
        public string SessionName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string HostName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string UserName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string DomainName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string FarmName;
    }
}
