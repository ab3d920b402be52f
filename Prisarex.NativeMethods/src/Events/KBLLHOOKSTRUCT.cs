using System;
using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.Events
{
    /// <summary>
    /// KBDLLHOOKSTRUCT: the lParam of a WH_KEYBOARD_LL hook procedure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KBLLHOOKSTRUCT
    {
        /// <summary>
        /// The virtual-key code (vkCode).
        /// </summary>
        public UInt32 KeyCode;
        public UInt32 ScanCode;
        public UInt32 Flags;
        public UInt32 Time;
        public UIntPtr ExtraInfo;
    }
}
