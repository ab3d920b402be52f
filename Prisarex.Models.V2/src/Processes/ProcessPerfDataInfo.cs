using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents a process performance data info object.
/// </summary>
[DataContract]
public class ProcessPerfDataInfo : ProcessInfoBase, IProcessPerfDataInfo
{
    /// <inheritdoc cref="IProcessPerfDataInfo.HandleCount"/>
    [DataMember]
    public int HandleCount { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IODataBytesPerSec"/>
    [DataMember]
    public long IODataBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IODataOperationsPerSec"/>
    [DataMember]
    public long IODataOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IOOtherBytesPerSec"/>
    [DataMember]
    public long IOOtherBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IOOtherOperationsPerSec"/>
    [DataMember]
    public long IOOtherOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IOReadBytesPerSec"/>
    [DataMember]
    public long IOReadBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IOReadOperationsPerSec"/>
    [DataMember]
    public long IOReadOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IOWriteBytesPerSec"/>
    [DataMember]
    public long IOWriteBytesPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.IOWriteOperationsPerSec"/>
    [DataMember]
    public long IOWriteOperationsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.PageFaultsPerSec"/>
    [DataMember]
    public int PageFaultsPerSec { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.PageFileBytes"/>
    [DataMember]
    public long PageFileBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.PageFileBytesPeak"/>
    [DataMember]
    public long PageFileBytesPeak { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.PoolNonpagedBytes"/>
    [DataMember]
    public int PoolNonpagedBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.PoolPagedBytes"/>
    [DataMember]
    public int PoolPagedBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.PrivateBytes"/>
    [DataMember]
    public long PrivateBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.ThreadCount"/>
    [DataMember]
    public int ThreadCount { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.VirtualBytes"/>
    [DataMember]
    public long VirtualBytes { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.VirtualBytesPeak"/>
    [DataMember]
    public long VirtualBytesPeak { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.WorkingSet"/>
    [DataMember]
    public long WorkingSet { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.WorkingSetPeak"/>
    [DataMember]
    public long WorkingSetPeak { get; set; }

    /// <inheritdoc cref="IProcessPerfDataInfo.WorkingSetPrivate"/>
    [DataMember]
    public long WorkingSetPrivate { get; set; }
}
