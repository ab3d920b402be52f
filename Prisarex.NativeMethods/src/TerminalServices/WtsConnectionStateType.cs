namespace Prisarex.NativeMethods.TerminalServices
{
    /// <summary>
    /// WTS_CONNECTSTATE_CLASS: the connection state of a Terminal Services session.
    /// </summary>
    public enum WtsConnectionStateType
    {
        Active,
        Connected,
        ConnectQuery,
        Shadow,
        Disconnected,
        Idle,
        Listen,
        Reset,
        Down,
        Init
    }
}
