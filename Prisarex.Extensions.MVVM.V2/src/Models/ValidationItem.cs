#region

using Prisarex.Extensions.MVVM.V2.Interfaces;

#endregion

namespace Prisarex.Extensions.MVVM.V2.Models;

/// <summary>
/// Validation Items hold references to the related
/// Property name and DisplayName.
/// </summary>
public class ValidationItem : IValidationItem
{
    /// <summary>
    /// Gets or sets the Property Name.
    /// </summary>
    /// <value>The Name.</value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the Property DisplayName.
    /// </summary>
    /// <value>The FriendlyName.</value>
    public string FriendlyName { get; set; }
}
