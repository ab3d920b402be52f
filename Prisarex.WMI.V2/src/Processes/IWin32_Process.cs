namespace Prisarex.WMI.V2.Processes;

// ReSharper disable InconsistentNaming

/// <summary>
/// The properties of the WMI class Win32_Process that the push providers map, with their WMI types.
/// </summary>
public interface IWin32_Process
{
    string CommandLine { get; }
    string Description { get; }
    string ExecutablePath { get; }
    string Handle { get; }
    string Name { get; }
    uint MaximumWorkingSetSize { get; }
    uint MinimumWorkingSetSize { get; }
    uint PageFaults { get; }
    uint ParentProcessId { get; }
    uint ProcessId { get; }
    uint QuotaNonPagedPoolUsage { get; }
    uint QuotaPeakNonPagedPoolUsage { get; }
    uint QuotaPagedPoolUsage { get; }
    uint QuotaPeakPagedPoolUsage { get; }
    ulong KernelModeTime { get; }
    ulong OtherOperationCount { get; }
    ulong OtherTransferCount { get; }
    ulong ReadOperationCount { get; }
    ulong ReadTransferCount { get; }
    ulong UserModeTime { get; }
    ulong WriteOperationCount { get; }
    ulong WriteTransferCount { get; }
}
