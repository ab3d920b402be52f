namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents process information for a process on the system.
/// </summary>
public class ProcessInfo : IProcessInfo
{
    /// <summary>
    /// Initializes a new <see cref="ProcessInfo"/> and instantiates it.
    /// </summary>
    public ProcessInfo()
    {
        // Both parts are created up front and the properties are get-only, so callers can fill
        // fields directly without null checks and never replace either part.
        ProcessDataInfo = new ProcessDataInfo();
        ProcessPerfDataInfo = new ProcessPerfDataInfo();
    }

    /// <inheritdoc cref="IProcessInfo.ProcessDataInfo"/>
    public IProcessDataInfo ProcessDataInfo { get; }

    /// <inheritdoc cref="IProcessInfo.ProcessPerfDataInfo"/>
    public IProcessPerfDataInfo ProcessPerfDataInfo { get; }
}
