using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Prisarex.NativeMethods.Extensions.Windows
{
    /// <summary>
    /// Finds the main window of each running process the way a process's main window is defined:
    /// the first visible top-level window without an owner that EnumWindows returns for it.
    /// </summary>
    public static class MainWindowProcessHelper
    {
        private const uint GW_OWNER = 4;

        private delegate bool EnumWindowsProc(IntPtr windowHandle, IntPtr parameter);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr parameter);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWindowVisible(IntPtr windowHandle);

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(IntPtr windowHandle, uint command);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr windowHandle, out uint processId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr windowHandle);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr windowHandle, StringBuilder text, int maxCount);

        public static MainWindowProcess[] GetMainWindowProcesses()
        {
            var processes = new Dictionary<uint, MainWindowProcess>();

            // EnumWindows walks the top-level windows in Z order; the first main window found for
            // a process is kept.
            EnumWindows((windowHandle, parameter) =>
            {
                if (!IsWindowVisible(windowHandle) || GetWindow(windowHandle, GW_OWNER) != IntPtr.Zero)
                    return true;

                GetWindowThreadProcessId(windowHandle, out var processId);
                if (processes.ContainsKey(processId))
                    return true;

                var title = new StringBuilder(GetWindowTextLength(windowHandle) + 1);
                GetWindowText(windowHandle, title, title.Capacity);
                processes.Add(processId, new MainWindowProcess(windowHandle, title.ToString()));

                return true;
            }, IntPtr.Zero);

            return processes.Values.ToArray();
        }
    }
}
