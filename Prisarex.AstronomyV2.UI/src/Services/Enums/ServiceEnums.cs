namespace Prisarex.AstronomyV2.UI.Controls.Services.Enums
{
    /// <summary>
    /// A service's state as the list shows it; Disabled stands for a disabled start mode.
    /// </summary>
    public enum ServiceStates
    {
        Disabled,
        Stopped,
        StartPending,
        StopPending,
        Running,
        ContinuePending,
        PausePending,
        Paused
    }

    public enum ServiceActions
    {
        Start,
        Stop,
        Pause,
        Resume,
        Restart
    }
}
