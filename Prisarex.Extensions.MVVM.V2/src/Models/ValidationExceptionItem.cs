#region

using System.ComponentModel.DataAnnotations;
using Prisarex.Extensions.MVVM.V2.Interfaces;

#endregion

namespace Prisarex.Extensions.MVVM.V2.Models;

/// <summary>
/// Validation Exception Items hold references to validation errors.
/// </summary>
public class ValidationExceptionItem : ModelBase, IValidationExceptionItem
{
    #region --- Backfields ---
    /// <summary>
    /// Backfield for <see cref="Name"/>.
    /// </summary>
    private string _name;

    /// <summary>
    /// Backfield for <see cref="PropertyName"/>.
    /// </summary>
    private string _propertyName;

    /// <summary>
    /// Backfield for <see cref="Result"/>.
    /// </summary>
    private ValidationResult _result;
    #endregion

    #region --- Properties ---
    /// <summary>
    /// Gets or sets the Property Name.
    /// </summary>
    /// <value>The Name.</value>
    public string Name
    {
        get => _name;
        // Each setter goes through NotifyOfChange so that list entries bound in the view refresh
        // when an item is reused.
        set => NotifyOfChange(value, ref _name);
    }

    /// <summary>
    /// Gets or sets the ValidationResult.
    /// </summary>
    /// <value>The Result.</value>
    public ValidationResult Result
    {
        get => _result;
        // The result keeps the first error found for the property. Later failures do not replace
        // it.
        set => NotifyOfChange(value, ref _result);
    }

    /// <summary>
    /// Gets or sets the Property Name, the Validation is linked to.
    /// </summary>
    /// <value>The PropertyName.</value>
    public string PropertyName
    {
        get => _propertyName;
        set => NotifyOfChange(value, ref _propertyName);
    }
    #endregion
}
