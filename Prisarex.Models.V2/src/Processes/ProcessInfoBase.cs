using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents a process info base class.
/// </summary>
[DataContract]
public class ProcessInfoBase : IProcessInfoBase
{
    /// <inheritdoc cref="IProcessInfoBase.IDProcess"/>
    [DataMember]
    public int IDProcess { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.Name"/>
    [DataMember]
    public string? Name { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.Description"/>
    [DataMember]
    public string? Description { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.ElapsedTime"/>
    [DataMember]
    public ulong ElapsedTime { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.PriorityBase"/>
    [DataMember]
    public int PriorityBase { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.PercentPrivilegedTime"/>
    [DataMember]
    public long PercentPrivilegedTime { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.PercentProcessorTime"/>
    [DataMember]
    public long PercentProcessorTime { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.PercentUserTime"/>
    [DataMember]
    public long PercentUserTime { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.TimestampSys100Ns"/>
    [DataMember]
    public ulong TimestampSys100Ns { get; set; }

    /// <inheritdoc cref="IProcessInfoBase.TimestampObject"/>
    [DataMember]
    public ulong TimestampObject { get; set; }
}
