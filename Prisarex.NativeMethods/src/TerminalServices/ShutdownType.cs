namespace Prisarex.NativeMethods.TerminalServices
{
    /// <summary>
    /// Values are single bits, but the enum has no Flags attribute, so combined values print as
    /// numbers.
    /// </summary>
    public enum ShutdownType
    {
        LogoffAllSessions = 0x00000001,
        Shutdown = 0x00000002,
        Reboot = 0x00000004,
        PowerOff = 0x00000008,
        FastReboot = 0x00000010
    }
}
