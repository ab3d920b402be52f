/*
 * Describes a process's main window: read-only identity and title, plus monitor, rectangle and
 * validity members that callers can set.
 */
using Prisarex.NativeMethods.V2.Monitors;

namespace Prisarex.NativeMethods.Extensions.V2.Windows;

public interface IMainWindowProcess
{
    // Properties
    int      ProcessId   { get; }
    nint     MainWindowHandle { get; }
    string?  MainWindowTitle  { get; }
    nint     MonitorHandle { get; set; }
    Rectangle WindowRect   { get; set; }
    /// <summary>
    /// Marks whether WindowRect holds a usable value; nothing in the interface ties the two
    /// together.
    /// </summary>
    bool     IsWindowRectValid { get; set; }
    bool     IsWindowResponding { get; }
}
