using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents a process data config
/// </summary>
[DataContract]
public class ProcessDataConfig : IProcessDataConfig
{
    /// <inheritdoc cref="IProcessDataConfig.Description"/>
    [DataMember]
    public bool Description { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.CommandLine"/>
    [DataMember]
    public bool CommandLine { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.ExecutablePath"/>
    [DataMember]
    public bool ExecutablePath { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.Handle"/>
    [DataMember]
    public bool Handle { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.KernelModeTime"/>
    [DataMember]
    public bool KernelModeTime { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.MaximumWorkingSetSize"/>
    [DataMember]
    public bool MaximumWorkingSetSize { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.MinimumWorkingSetSize"/>
    [DataMember]
    public bool MinimumWorkingSetSize { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.Name"/>
    [DataMember]
    public bool Name { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.OtherOperationCount"/>
    [DataMember]
    public bool OtherOperationCount { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.OtherTransferCount"/>
    [DataMember]
    public bool OtherTransferCount { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.PageFaults"/>
    [DataMember]
    public bool PageFaults { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.ParentProcessId"/>
    [DataMember]
    public bool ParentProcessId { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.ProcessId"/>
    [DataMember]
    public bool ProcessId { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.ProcessorAffinity"/>
    [DataMember]
    public bool ProcessorAffinity { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.QuotaNonPagedPoolUsage"/>
    [DataMember]
    public bool QuotaNonPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.QuotaPagedPoolUsage"/>
    [DataMember]
    public bool QuotaPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.QuotaPeakNonPagedPoolUsage"/>
    [DataMember]
    public bool QuotaPeakNonPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.QuotaPeakPagedPoolUsage"/>
    [DataMember]
    public bool QuotaPeakPagedPoolUsage { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.ReadOperationCount"/>
    [DataMember]
    public bool ReadOperationCount { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.ReadTransferCount"/>
    [DataMember]
    public bool ReadTransferCount { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.SessionId"/>
    [DataMember]
    public int SessionId { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.Status"/>
    [DataMember]
    public bool Status { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.WriteOperationCount"/>
    [DataMember]
    public bool WriteOperationCount { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.WriteTransferCount"/>
    [DataMember]
    public bool WriteTransferCount { get; set; }

    /// <inheritdoc cref="IProcessDataConfig.UserModeTime"/>
    [DataMember]
    public bool UserModeTime { get; set; }
}
