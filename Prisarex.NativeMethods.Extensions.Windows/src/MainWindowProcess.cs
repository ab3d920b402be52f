using System;

namespace Prisarex.NativeMethods.Extensions.Windows
{
    /// <summary>
    /// The main window of a running process, as MainWindowProcessHelper found it.
    /// </summary>
    public class MainWindowProcess
    {
        public MainWindowProcess(IntPtr mainWindowHandle, string mainWindowTitle)
        {
            MainWindowHandle = mainWindowHandle;
            MainWindowTitle = mainWindowTitle;
        }

        public IntPtr MainWindowHandle { get; }
        public string MainWindowTitle { get; }
    }
}
