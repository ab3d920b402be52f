using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.V2.Monitors;

/// <summary>
/// The Win32 RECT: the edges of a window or monitor in screen coordinates.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct Rectangle
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}
