using System.Runtime.Serialization;

namespace Prisarex.Models.V2.SystemInformation;

/// <summary>
/// Represents system Info object.
/// </summary>
[DataContract]
public class SystemInfo : ISystemInfo
{
    /// <inheritdoc cref="ISystemInfo.CurrentTimeZone"/>
    [DataMember]
    public string? CurrentTimeZone { get; set; }

    /// <inheritdoc cref="ISystemInfo.DnsHostName"/>
    [DataMember]
    public string? DnsHostName { get; set; }

    /// <inheritdoc cref="ISystemInfo.Domain"/>
    [DataMember]
    public string? Domain { get; set; }

    /// <inheritdoc cref="ISystemInfo.DomainRole"/>
    [DataMember]
    public int DomainRole { get; set; }

    /// <inheritdoc cref="ISystemInfo.Manufacturer"/>
    [DataMember]
    public string? Manufacturer { get; set; }

    /// <inheritdoc cref="ISystemInfo.Model"/>
    [DataMember]
    public string? Model { get; set; }

    /// <inheritdoc cref="ISystemInfo.NetBiosName"/>
    [DataMember]
    public string? NetBiosName { get; set; }

    /// <inheritdoc cref="ISystemInfo.PrimaryOwner"/>
    [DataMember]
    public string? PrimaryOwner { get; set; }

    /// <inheritdoc cref="ISystemInfo.Roles"/>
    [DataMember]
    public string[]? Roles { get; set; }

    /// <inheritdoc cref="ISystemInfo.Status"/>
    [DataMember]
    public string? Status { get; set; }

    /// <inheritdoc cref="ISystemInfo.SystemType"/>
    [DataMember]
    public string? SystemType { get; set; }

    /// <inheritdoc cref="ISystemInfo.IsDstInEffect"/>
    [DataMember]
    public bool IsDstInEffect { get; set; }

    /// <inheritdoc cref="ISystemInfo.IsDstSupported"/>
    [DataMember]
    public bool IsDstSupported { get; set; }
}
