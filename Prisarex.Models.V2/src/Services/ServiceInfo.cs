using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Services;

/// <summary>
/// Represents an info created for each service on the system.
/// </summary>
[DataContract]
public class ServiceInfo : IServiceInfo
{
    /// <inheritdoc cref="IServiceInfo.AcceptPause"/>
    [DataMember]
    public bool AcceptPause { get; set; }

    /// <inheritdoc cref="IServiceInfo.AcceptStop"/>
    [DataMember]
    public bool AcceptStop { get; set; }

    /// <inheritdoc cref="IServiceInfo.Description"/>
    [DataMember]
    public string? Description { get; set; }

    /// <inheritdoc cref="IServiceInfo.DisplayName"/>
    [DataMember]
    public string? DisplayName { get; set; }

    /// <inheritdoc cref="IServiceInfo.Name"/>
    [DataMember]
    public string? Name { get; set; }

    /// <inheritdoc cref="IServiceInfo.PathName"/>
    [DataMember]
    public string? PathName { get; set; }

    /// <inheritdoc cref="IServiceInfo.ProcessId"/>
    [DataMember]
    public int ProcessId { get; set; }

    /// <inheritdoc cref="IServiceInfo.StartMode"/>
    [DataMember]
    public string? StartMode { get; set; }

    /// <inheritdoc cref="IServiceInfo.StartName"/>
    [DataMember]
    public string? StartName { get; set; }

    /// <inheritdoc cref="IServiceInfo.State"/>
    [DataMember]
    public string? State { get; set; }

    /// <inheritdoc cref="IServiceInfo.ServiceType"/>
    [DataMember]
    public string? ServiceType { get; set; }

    /// <inheritdoc cref="IServiceInfo.IsDelayedAutoStart"/>
    [DataMember]
    public bool IsDelayedAutoStart { get; set; }
}
