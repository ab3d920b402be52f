using System.ComponentModel;

namespace Prisarex.NativeMethods.TerminalServices
{
    /// <summary>
    /// Only 0 and 2 are named, so other protocol values have no member and no description.
    /// </summary>
    public enum WtsClientProtocolType
    {
        [Description("Console")]
        Console = 0,
        [Description("RDP-Tcp")]
        Rdp = 2
    }
}
