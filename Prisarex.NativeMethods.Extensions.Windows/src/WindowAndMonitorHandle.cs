/*
 * Pairs a window handle with a monitor handle, both set once at construction and exposed
 * read-only.
 */
using System;

namespace Prisarex.NativeMethods.Extensions.Windows
{
    public class WindowAndMonitorHandle
    {
        /// <summary>
        /// Stores both handles as given without checking them, so zero handles are kept too.
        /// </summary>
        public WindowAndMonitorHandle(IntPtr windowHandle, IntPtr monitorHandle)
        {
            WindowHandle = windowHandle;
            MonitorHandle = monitorHandle;
        }

        public IntPtr WindowHandle { get; }
        public IntPtr MonitorHandle { get; }
    }
}
