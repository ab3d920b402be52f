namespace Prisarex.WMI.V2.Processes;

// ReSharper disable InconsistentNaming

/// <summary>
/// The properties of the WMI class Win32_PerfRawData_PerfProc_Process that the push providers map, with their WMI types.
/// </summary>
public interface IWin32_PerfRawData_PerfProc_Process
{
    string Name { get; }
    uint HandleCount { get; }
    uint IDProcess { get; }
    uint PageFaultsPerSec { get; }
    uint PoolNonpagedBytes { get; }
    uint PoolPagedBytes { get; }
    uint PriorityBase { get; }
    uint ThreadCount { get; }
    ulong ElapsedTime { get; }
    ulong IODataBytesPerSec { get; }
    ulong IODataOperationsPerSec { get; }
    ulong IOOtherBytesPerSec { get; }
    ulong IOOtherOperationsPerSec { get; }
    ulong IOReadBytesPerSec { get; }
    ulong IOReadOperationsPerSec { get; }
    ulong IOWriteBytesPerSec { get; }
    ulong IOWriteOperationsPerSec { get; }
    ulong PageFileBytes { get; }
    ulong PageFileBytesPeak { get; }
    ulong PercentPrivilegedTime { get; }
    ulong PercentProcessorTime { get; }
    ulong PercentUserTime { get; }
    ulong PrivateBytes { get; }
    ulong Timestamp_Object { get; }
    ulong Timestamp_Sys100NS { get; }
    ulong VirtualBytes { get; }
    ulong VirtualBytesPeak { get; }
    ulong WorkingSet { get; }
    ulong WorkingSetPeak { get; }
    ulong WorkingSetPrivate { get; }
}
