using System.Runtime.Serialization;
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents a process data info.
/// </summary>
[DataContract]
public class ProcessDataInfo : IProcessDataInfo
{
    /// <inheritdoc cref="IProcessDataInfo.CommandLine"/>
    [DataMember]
    public string? CommandLine { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.Description"/>
    [DataMember]
    public string? Description { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.ExecutablePath"/>
    [DataMember]
    public string? ExecutablePath { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.Handle"/>
    [DataMember]
    public string? Handle { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.IsImmersiveProcess"/>
    [DataMember]
    public bool IsImmersiveProcess { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.KernelModeTime"/>
    [DataMember]
    public long KernelModeTime { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.MaximumWorkingSetSize" />
    [DataMember]
    public int MaximumWorkingSetSize { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.MinimumWorkingSetSize" />
    [DataMember]
    public int MinimumWorkingSetSize { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.Name"/>
    [DataMember]
    public string? Name { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.OtherOperationCount"/>
    [DataMember]
    public long OtherOperationCount { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.OtherTransferCount"/>
    [DataMember]
    public long OtherTransferCount { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.Owner"/>
    [DataMember]
    public string? Owner { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.PageFaults"/>
    [DataMember]
    public int PageFaults { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.ParentProcessId"/>
    [DataMember]
    public int ParentProcessId { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.ProcessId"/>
    [DataMember]
    public int ProcessId { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.ProcessorAffinity"/>
    [DataMember]
    public int ProcessorAffinity { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.QuotaNonPagedPoolUsage"/>
    [DataMember]
    public int QuotaNonPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.QuotaPagedPoolUsage"/>
    [DataMember]
    public int QuotaPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.QuotaPeakNonPagedPoolUsage"/>
    [DataMember]
    public int QuotaPeakNonPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.QuotaPeakPagedPoolUsage"/>
    [DataMember]
    public int QuotaPeakPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.ReadOperationCount"/>
    [DataMember]
    public long ReadOperationCount { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.ReadTransferCount"/>
    [DataMember]
    public long ReadTransferCount { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.SessionId"/>
    [DataMember]
    public int SessionId { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.Status"/>
    [DataMember]
    public ThreadStatus Status { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.WriteOperationCount"/>
    [DataMember]
    public long WriteOperationCount { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.WriteTransferCount"/>
    [DataMember]
    public long WriteTransferCount { get; set; }

    /// <inheritdoc cref="IProcessDataInfo.UserModeTime"/>
    [DataMember]
    public long UserModeTime { get; set; }
}
