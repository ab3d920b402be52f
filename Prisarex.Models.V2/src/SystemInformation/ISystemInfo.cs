using System.Text.Json.Serialization;

namespace Prisarex.Models.V2.SystemInformation;

/// <summary>
/// Represents a system info DTO.
/// </summary>
public interface ISystemInfo
{
    /// <summary>
    /// Gets or sets the current time zone.
    /// </summary>
    public string CurrentTimeZone { get; set; }
    /// <summary>
    /// Gets or sets the DNS host name.
    /// </summary>
    public string DnsHostName { get; set; }
    /// <summary>
    /// Gets or sets the domain.
    /// </summary>
    public string Domain { get; set; }
    /// <summary>
    /// Gets or sets the domain role.
    /// </summary>
    public int DomainRole { get; set; }
    /// <summary>
    /// Gets or sets the manufacturer.
    /// </summary>
    public string Manufacturer { get; set; }
    /// <summary>
    /// Gets or sets the model.
    /// </summary>
    public string Model { get; set; }
    /// <summary>
    /// Gets or sets the NetBIOS name.
    /// </summary>
    public string NetBiosName { get; set; }
    /// <summary>
    /// Gets or sets the primary owner.
    /// </summary>
    public string PrimaryOwner { get; set; }
    /// <summary>
    /// Gets or sets the roles.
    /// </summary>
    public string[] Roles { get; set; }
    /// <summary>
    /// Gets or sets the status.
    /// </summary>
    public string Status { get; set; }
    /// <summary>
    /// Gets or sets the system type.
    /// </summary>
    public string SystemType { get; set; }
    /// <summary>
    /// Gets or sets the is DST in effect.
    /// </summary>
    public bool IsDstInEffect { get; set; }
    /// <summary>
    /// Gets or sets the is DST supported.
    /// </summary>
    public bool IsDstSupported { get; set; }
}
