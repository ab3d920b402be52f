namespace Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Enums
{
    /// <summary>
    /// Win32_NetworkAdapter.NetConnectionStatus; the names read as sentences once split.
    /// </summary>
    public enum NetworkStatus
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
        HardwareNotPresent = 4,
        HardwareDisabled = 5,
        HardwareMalfunction = 6,
        MediaDisconnected = 7,
        Authenticating = 8,
        AuthenticationSucceeded = 9,
        AuthenticationFailed = 10,
        InvalidAddress = 11,
        CredentialsRequired = 12
    }
}
