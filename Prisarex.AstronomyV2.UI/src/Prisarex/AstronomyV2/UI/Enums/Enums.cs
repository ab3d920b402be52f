namespace Prisarex.AstronomyV2.UI.Enums
{
    /// <summary>
    /// Memory sizes are shown in one of these units (StringHelper.FormatUnitValue).
    /// </summary>
    public enum Units
    {
        InKb,
        InMb,
        InGb
    }

    /// <summary>
    /// Chooses the style dictionary that ApplicationHelper.UpdateStyles loads.
    /// </summary>
    public enum GraphicsQuality
    {
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Refresh interval in milliseconds; Paused stops the timer. UpdateSpeedControlViewModel pairs
    /// its six menu items with these values in order.
    /// </summary>
    public enum UpdateSpeed
    {
        Paused = 0,
        OneSecond = 1000,
        TwoSeconds = 2000,
        ThreeSeconds = 3000,
        FourSeconds = 4000,
        FiveSeconds = 5000
    }

    public enum LogEntryType
    {
        Information,
        Warning,
        Error,
        Connected,
        Disconnected
    }

    public enum ConnectionHeaderState
    {
        InputView,
        ReadOnlyView
    }

    public enum ConnectionView
    {
        NotConnected,
        Connected
    }

    public enum ConnectionState
    {
        Disabled,
        Open,
        Closed
    }

    /// <summary>
    /// The nine tabs of the TabViewDispatcher, in their ribbon order.
    /// </summary>
    public enum TabViews
    {
        Processes,
        Performance,
        NetworkPerformance,
        Services,
        Sessions,
        SystemInformation,
        Updates,
        Events,
        Connections
    }

    /// <summary>
    /// The ribbon group a tab's toggle button sits in.
    /// </summary>
    public enum ViewGroup
    {
        Monitoring,
        Management,
        Information
    }

    /// <summary>
    /// TCP connection states, numbered as MIB_TCP_STATE.
    /// </summary>
    public enum TCPState
    {
        Closed = 1,
        Listen = 2,
        SynSend = 3,
        SynReceived = 4,
        Established = 5,
        FinWait1 = 6,
        FinWait2 = 7,
        CloseWait = 8,
        LastAck = 10,
        TimedWait = 11
    }

    /// <summary>
    /// Event log entry kinds; Error, Warn, Info and Audit follow Win32_NTLogEvent.EventType (1 to 4).
    /// </summary>
    public enum EventTypes
    {
        Critical = 0,
        Error = 1,
        Warn = 2,
        Info = 3,
        Audit = 4
    }

    public enum EventSupportLink
    {
        MicrosoftSupport,
        MicrosoftTechnet,
        EventIDNet
    }

    public enum DriveTypes
    {
        Disk,
        System,
        CdRom
    }
}
