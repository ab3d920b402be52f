using System;
using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.Windows
{
    /// <summary>
    /// Foreground window calls (user32).
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// IntPtr.Zero while no window is in the foreground, such as when activation is changing.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// LSFW_LOCK stops SetForegroundWindow calls of other processes until LSFW_UNLOCK; the
        /// system lifts the lock itself when the user presses ALT or clicks another window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool LockSetForegroundWindow(LockSetForeground lockCode);
    }
}
