using System;
using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.Windows
{
    /// <summary>
    /// cbSize must be set to Marshal.SizeOf of this struct before the struct is passed to native
    /// code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FLASHWINFO
    {
        /// <summary>
        /// The size of the structure in bytes.
        /// </summary>
        public UInt32 cbSize;

        /// <summary>
        /// A Handle to the Window to be Flashed. The window can be either opened or minimized.
        /// </summary>
        public IntPtr hwnd;

        /// <summary>
        /// The Flash Status.
        /// </summary>
        public UInt32 dwFlags;

        /// <summary>
        /// The number of times to Flash the window.
        /// </summary>
        public UInt32 uCount;

        /// <summary>
        /// The rate at which the Window is to be flashed, in milliseconds. If Zero, the function uses the default cursor blink rate.
        /// </summary>
        public UInt32 dwTimeout;
    }
}
