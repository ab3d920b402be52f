using System.Runtime.Serialization;

namespace Prisarex.Models.V2.OperatingSystem;

/// <summary>
/// Provides dynamic OS information.
/// </summary>
[DataContract]
public class OperatingSystemDynamicInfo : IOperatingSystemDynamicInfo
{
    /// <inheritdoc cref="IOperatingSystemDynamicInfo.FreePhysicalMemory"/>
    [DataMember]
    public long FreePhysicalMemory { get;set; }

    /// <inheritdoc cref="IOperatingSystemDynamicInfo.FreeSpaceInPagingFiles"/>
    [DataMember]
    public long FreeSpaceInPagingFiles { get; set; }

    /// <inheritdoc cref="IOperatingSystemDynamicInfo.FreeVirtualMemory"/>
    [DataMember]
    public long FreeVirtualMemory { get; set; }

    /// <inheritdoc cref="IOperatingSystemDynamicInfo.SizeStoredInPagingFiles"/>
    [DataMember]
    public long SizeStoredInPagingFiles { get; set; }

    /// <inheritdoc cref="IOperatingSystemDynamicInfo.NumberOfProcesses"/>
    [DataMember]
    public int NumberOfProcesses { get; set; }
}
