using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents a process data config
/// </summary>
[DataContract]
public class ProcessPerfDataConfig() : IProcessPerfDataConfig
{
    /// <inheritdoc cref="IProcessPerfDataConfig.Description"/>
    [DataMember]
    public bool Description { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.ElapsedTime"/>
    [DataMember]
    public bool ElapsedTime { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.HandleCount"/>
    [DataMember]
    public bool HandleCount { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IDProcess"/>
    [DataMember]
    public bool IDProcess { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IODataBytesPerSec"/>
    [DataMember]
    public bool IODataBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IODataOperationsPerSec"/>
    [DataMember]
    public bool IODataOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IOOtherBytesPerSec"/>
    [DataMember]
    public bool IOOtherBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IOOtherOperationsPerSec"/>
    [DataMember]
    public bool IOOtherOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IOReadBytesPerSec"/>
    [DataMember]
    public bool IOReadBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IOReadOperationsPerSec"/>
    [DataMember]
    public bool IOReadOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IOWriteBytesPerSec"/>
    [DataMember]
    public bool IOWriteBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.IOWriteOperationsPerSec"/>
    [DataMember]
    public bool IOWriteOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.Name"/>
    [DataMember]
    public bool Name { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PageFileBytes"/>
    [DataMember]
    public bool PageFileBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PageFileBytesPeak"/>
    [DataMember]
    public bool PageFileBytesPeak { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PageFaultsPerSec"/>
    [DataMember]
    public bool PageFaultsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PercentPrivilegedTime"/>
    [DataMember]
    public bool PercentPrivilegedTime { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PercentProcessorTime"/>
    [DataMember]
    public bool PercentProcessorTime { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PercentUserTime"/>
    [DataMember]
    public bool PercentUserTime { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PoolNonpagedBytes"/>
    [DataMember]
    public bool PoolNonpagedBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PoolPagedBytes"/>
    [DataMember]
    public bool PoolPagedBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PriorityBase"/>
    [DataMember]
    public bool PriorityBase { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.PrivateBytes"/>
    [DataMember]
    public bool PrivateBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.ThreadCount"/>
    [DataMember]
    public bool ThreadCount { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.Timestamp_Sys100NS"/>
    [DataMember]
    public bool Timestamp_Sys100NS { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.VirtualBytes"/>
    [DataMember]
    public bool VirtualBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.VirtualBytesPeak"/>
    [DataMember]
    public bool VirtualBytesPeak { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.WorkingSet"/>
    [DataMember]
    public bool WorkingSet { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.WorkingSetPeak"/>
    [DataMember]
    public bool WorkingSetPeak { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.WorkingSetPrivate"/>
    [DataMember]
    public bool WorkingSetPrivate { get; set; }

    /// <inheritdoc cref="IProcessPerfDataConfig.WorkingSetShared"/>
    [DataMember]
    public bool WorkingSetShared { get; set; }
}
