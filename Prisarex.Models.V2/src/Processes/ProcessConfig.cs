using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents configurations for retrieving process information.
/// </summary>
/// <param name="processDataConfig">The config to use for retrieving process data.</param>
/// <param name="processPerfDataConfig">The config to use for retrieving process performance data.</param>
[DataContract]
public class ProcessConfig(ProcessDataConfig processDataConfig, ProcessPerfDataConfig processPerfDataConfig) : IProcessConfig
{
    /// <inheritdoc cref="IProcessConfig.ProcessDataConfig"/>
    [DataMember]
    public ProcessDataConfig ProcessDataConfig { get; } = processDataConfig;

    /// <inheritdoc cref="IProcessConfig.ProcessPerfDataConfig"/>
    [DataMember]
    public ProcessPerfDataConfig ProcessPerfDataConfig { get; } = processPerfDataConfig;
}
