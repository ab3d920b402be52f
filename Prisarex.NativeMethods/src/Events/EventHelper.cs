using System;
using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.Events
{
    /// <summary>
    /// Windows hooks (user32). The hook handle is kept as an Int32, as its callers hold it; a hook
    /// set with SetWindowsHookEx must be removed with UnhookWindowsHookEx, and its HookProc must
    /// stay referenced for as long as the hook is set.
    /// </summary>
    public static class EventHelper
    {
        /// <summary>
        /// HOOKPROC: a code below zero must be passed straight to CallNextHookEx.
        /// </summary>
        public delegate Int32 HookProc(Int32 code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns zero on failure. A low-level hook (thread id 0) runs on the thread that set it,
        /// which must pump messages.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern Int32 SetWindowsHookEx(EventHookTypes hookType, HookProc callback, IntPtr moduleHandle, UInt32 threadId);

        [DllImport("user32.dll")]
        public static extern Int32 CallNextHookEx(Int32 hookHandle, Int32 code, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnhookWindowsHookEx(Int32 hookHandle);

        /// <summary>
        /// The high-order bit is set while the key is down; the low-order bit is the toggle state.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern Int16 GetKeyState(Int32 virtualKey);
    }
}
