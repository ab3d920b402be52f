using System;
using System.Runtime.InteropServices;
using Prisarex.NativeMethods.TerminalServices.Models;

namespace Prisarex.NativeMethods.TerminalServices
{
    /// <summary>
    /// Handles returned by WTSOpenServer must be released with WTSCloseServer, and buffers filled
    /// by the enumerate and query calls must be released with WTSFreeMemory.
    /// </summary>
    public static class TerminalServicesHelper
    {
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSDisconnectSession([In] IntPtr serverHandle, [MarshalAs(UnmanagedType.I4)] int sessionId, [MarshalAs(UnmanagedType.Bool)] bool wait);

        /// <summary>
        /// Level is passed by ref because the call may change it. Count holds the number of records
        /// at sessionInfo, and those records must be freed with WTSFreeMemory.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern int WTSEnumerateSessionsEx([In] IntPtr serverHandle, ref UInt32 level, [MarshalAs(UnmanagedType.U4)] UInt32 filter, out IntPtr sessionInfo, out UInt32 count);

        /// <summary>
        /// This is declared in Kernel32 rather than wtsapi32 and sets no last error, so a failure
        /// can only be detected from the returned id.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern int WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSLogoffSession([In] IntPtr serverHandle, [MarshalAs(UnmanagedType.I4)] int sessionId, [MarshalAs(UnmanagedType.Bool)] bool wait);

        /// <summary>
        /// The server name is marshalled as an ANSI string, so names with characters outside the
        /// current code page may not round-trip.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern IntPtr WTSOpenServer([MarshalAs(UnmanagedType.LPStr)] string serverName);

        [DllImport("wtsapi32.dll")]
        public static extern void WTSCloseServer([In] IntPtr serverHandle);

        /// <summary>
        /// Without SetLastError, Marshal.GetLastWin32Error is unreliable after a failed call. The
        /// buffer holds bytesReturned bytes and must be freed with WTSFreeMemory.
        /// </summary>
        [DllImport("wtsapi32.dll")]
        public static extern bool WTSQuerySessionInformation([In] IntPtr serverHandle, [MarshalAs(UnmanagedType.U4)] uint sessionId, [MarshalAs(UnmanagedType.I4)] WtsInfoType infoType, out IntPtr bufferPointer, out uint bytesReturned);

        /// <summary>Destroy the given structure</summary>
        /// <param name="pointer">Pointer to buffer being freed</param>
        [DllImport("wtsapi32.dll")]
        public static extern void WTSFreeMemory(IntPtr pointer);

        /// <summary>
        /// The title and message lengths are byte counts that must match the marshalled strings.
        /// Response is only meaningful when wait is true.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSSendMessage([In] IntPtr serverHandle, [MarshalAs(UnmanagedType.I4)] int sessionId,
            String title, [MarshalAs(UnmanagedType.U4)] int titleLength, String message,
            [MarshalAs(UnmanagedType.U4)] int messageLength, [MarshalAs(UnmanagedType.U4)] int style,
            [MarshalAs(UnmanagedType.U4)] int timeout, [MarshalAs(UnmanagedType.U4)] out int response, bool wait);

        /// <summary>
        /// Flags are the WtsShutdownFlags or ShutdownType bits, widened to long.
        /// </summary>
        public static int WTSShutdownSystem(IntPtr serverHandle, long flags)
        {
            return WTSShutdownSystemNative(serverHandle, unchecked((uint)flags));
        }

        [DllImport("wtsapi32.dll", EntryPoint = "WTSShutdownSystem", SetLastError = true)]
        private static extern int WTSShutdownSystemNative(IntPtr serverHandle, uint flags);
    }
}
