using System.Text.Json.Serialization;

namespace Prisarex.Models.V2.Updates;

/// <summary>
/// Represents a update info DTO.
/// </summary>
public interface IUpdateInfo
{
    /// <summary>
    /// Gets or sets the hot fix id.
    /// </summary>
    public string HotFixId { get; set; }
    /// <summary>
    /// Gets or sets the service pack in effect.
    /// </summary>
    public string ServicePackInEffect { get; set; }
    /// <summary>
    /// Gets or sets the installed on.
    /// </summary>
    public string InstalledOn { get; set; }
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// Gets or sets the caption.
    /// </summary>
    public string Caption { get; set; }
    /// <summary>
    /// Gets or sets the installed by.
    /// </summary>
    public string InstalledBy { get; set; }
}
