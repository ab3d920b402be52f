using System;

namespace Prisarex.NativeMethods.TerminalServices
{
    /// <summary>
    /// Same bit values as ShutdownType. Because of the Flags attribute, values can be OR-ed
    /// together and print as a combination.
    /// </summary>
    [Flags]
    public enum WtsShutdownFlags : long
    {
        LogOff = 0x00000001,
        Shutdown = 0x00000002,
        Reboot = 0x00000004,
        PowerOff = 0x00000008,
        FastReboot = 0x00000010
    }
}
