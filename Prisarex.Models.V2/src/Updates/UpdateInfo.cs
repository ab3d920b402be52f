using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Updates;

/// <summary>
/// Provides a representation of individual updates that have been applied to the system.
/// </summary>
[DataContract]
public class UpdateInfo : IUpdateInfo
{
    /// <inheritdoc cref="IUpdateInfo.HotFixId"/>
    [DataMember]
    public string? HotFixId { get; set; }

    /// <inheritdoc cref="IUpdateInfo.ServicePackInEffect"/>
    [DataMember]
    public string? ServicePackInEffect { get; set; }

    /// <inheritdoc cref="IUpdateInfo.InstalledOn"/>
    [DataMember]
    public string? InstalledOn { get; set; }

    /// <inheritdoc cref="IUpdateInfo.Description"/>
    [DataMember]
    public string? Description { get; set; }

    /// <inheritdoc cref="IUpdateInfo.Caption"/>
    [DataMember]
    public string? Caption { get; set; }

    /// <inheritdoc cref="IUpdateInfo.InstalledBy"/>
    [DataMember]
    public string? InstalledBy { get; set; }
}
