using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents the thread information of a process.
/// </summary>
[DataContract]
public class ThreadInfo : ProcessInfoBase, IThreadInfo
{
    /// <inheritdoc cref="IThreadInfo.Caption"/>
    [DataMember]
    public string? Caption { get; set; }

    /// <inheritdoc cref="IThreadInfo.ContextSwitchesPerSec"/>
    [DataMember]
    public long ContextSwitchesPerSec { get; set; }

    /// <inheritdoc cref="IThreadInfo.IdThread"/>
    [DataMember]
    public long IdThread { get; set; }

    /// <inheritdoc cref="IThreadInfo.PriorityCurrent"/>
    [DataMember]
    public int PriorityCurrent { get; set; }

    /// <inheritdoc cref="IThreadInfo.StartAddress"/>
    [DataMember]
    public long StartAddress { get; set; }

    /// <inheritdoc cref="IThreadInfo.ThreadState"/>
    [DataMember]
    public int ThreadState { get; set; }

    /// <inheritdoc cref="IThreadInfo.ThreadWaitReason"/>
    [DataMember]
    public int ThreadWaitReason { get; set; }
}
