#region

using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Prisarex.Extensions.MVVM.V2.Helpers;
using Prisarex.Extensions.MVVM.V2.Interfaces;
using Prisarex.Extensions.V2;

#endregion

namespace Prisarex.Extensions.MVVM.V2.Models;

/// <summary>
/// ValidationModelBase acts as a ModelBase for models, that need to supply a model
/// to the MVVM pattern, which in addition to the ModelBase also implements the
/// IValidation interface.
/// </summary>
public abstract class ValidationModelBase : ModelBase, IValidation
{
    #region --- Backfields ---
    /// <summary>
    /// Backfield for <see cref="ValidationExceptionItems"/>.
    /// </summary>
    private ObservableCollection<IValidationExceptionItem> _validationExceptionItems;

    /// <summary>
    /// Backfield for <see cref="HasValidationErrors"/>.
    /// </summary>
    private bool _hasValidationErrors;

    /// <summary>
    /// Backfield for <see cref="_validations"/>.
    /// </summary>
    private readonly IList<IValidationItem> _validations;
    #endregion

    #region --- Validation (ModelBase) ---
    /// <summary>
    /// Gets or sets the Validation Exceptions.
    /// </summary>
    /// <value>The ValidationExceptionItems.</value>
    public ObservableCollection<IValidationExceptionItem> ValidationExceptionItems
    {
        get => _validationExceptionItems;
        set => NotifyOfChange(value, ref _validationExceptionItems);
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ValidationModelBase"/> has
    /// validation errors. Default Value is false!
    /// </summary>
    /// <value><c>true</c> if has validation errors; otherwise, <c>false</c>.</value>
    public bool HasValidationErrors
    {
        get => _hasValidationErrors;
        set => NotifyOfChange(value, ref _hasValidationErrors);
    }
    #endregion

    #region --- Initialization ---
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidationModelBase"/> class.
    /// </summary>
    protected ValidationModelBase()
    {
        _validations = new List<IValidationItem>();
        _validationExceptionItems = new ObservableCollection<IValidationExceptionItem>();
        _hasValidationErrors = false;
    }
    #endregion

    #region --- Validation Methods ---
    /// <summary>
    /// Adds a validatable <see langword="Property"/> by the given name. You can also optionally specify a
    /// friendly name, which will be shown in the MessageBox.
    /// </summary>
    /// <param name="propertyName">The name of the Property. Non existing Properties will result in an exception!</param>
    /// <param name="friendlyName">The friendly name, shown when a MessageBox Validation fails!</param>
    /// <exception cref="System.Exception"></exception>
    public void AddValidation(string propertyName, string friendlyName = null)
    {
        // Check whether a Property exists
        if (GetType().GetPropertyExtended(propertyName) == null)
        {
            // A name is accepted only if it resolves to a property of the runtime type, so a
            // misspelled name fails at registration time.
            throw new Exception($"Property \"{propertyName}\" could not be " +
                                $"found for type \"{GetType()}\"!");
        }

        // Check whether the Property is not already added
        if (GetValidationItem(propertyName) != null)
        {
            // A duplicate registration is ignored, and the friendly name from the first
            // registration stays in effect.
            return;
        }

        // Add the Property
        _validations.Add(new ValidationItem { Name = propertyName, FriendlyName = friendlyName });
    }

    /// <summary>
    /// Removes a Property from the list of Validation items.
    /// </summary>
    /// <param name="propertyName">The Property Name.</param>
    public void RemoveValidation(string propertyName)
    {
        // Get the related Validation item.
        var item = GetValidationItem(propertyName);
        if (item == null)
        {
            return;
        }

        // Remove the Item
        _validations.Remove(item);

        // Remove all Exception Items
        var displayName = !string.IsNullOrEmpty(item.FriendlyName) ? item.FriendlyName : propertyName;
        // Error items are matched by display name, because that is what Name holds. ToArray takes
        // a snapshot so the collection is not changed while it is being enumerated.
        ValidationExceptionItems
            .Where(p => p.Name == displayName)
            .ToArray()
            .Apply(x =>
            {
                ValidationExceptionItems.Remove(x);
            });

        HasValidationErrors = ValidationExceptionItems.Any();
    }

    /// <summary>
    /// Clears all available Validations on this instance.
    /// </summary>
    public void ClearValidation()
    {
        // The backing fields are cleared directly.
        _validations.Clear();
        _validationExceptionItems.Clear();
        HasValidationErrors = false;
    }

    /// <summary>
    /// Validates all current validatable Items in the list of Validation items.
    /// </summary>
    public void ValidateAll()
    {
        foreach (var validationItem in _validations)
        {
            var propertyInfo = GetType().GetPropertyExtended(validationItem.Name);
            if (propertyInfo is null)
            {
                return;
            }

            // The current property value is read, so ValidateAll checks the model state rather
            // than an incoming value.
            var value = propertyInfo.GetValue(this, null);

            // Define String.Empty when the value of the Property is null, and it is of type string.
            if (propertyInfo.PropertyType == typeof(string) && value == null)
            {
                // A null string becomes empty text, so string attributes see "" rather than null.
                value = "";
            }

            // Passing false means a bulk run never takes the throwing path.
            Validate(validationItem.Name, value, false);
        }
    }

    /// <summary>
    /// Validates the specified Property by name with the new value. Actually
    /// checks if the value validates. If it does not, all validation exceptions
    /// will be updated, and an exception will be thrown.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="propertyName">The Property Name of the Validatable Property.</param>
    /// <param name="newValue">The new Value.</param>
    /// <param name="throwException">if set to <c>true</c> [throw exception].</param>
    private void Validate<T>(string propertyName, T newValue, bool throwException = true)
    {
        // Get the validation item by the property name.
        var validationItem = GetValidationItem(propertyName);
        if (validationItem == null)
        {
            return;
        }

        // Define the property name, or the friendly property name for error notification.
        var originPropertyName = !string.IsNullOrEmpty(validationItem.FriendlyName) ? validationItem.FriendlyName : propertyName;
        // The friendly name, when set, becomes the Name shown for the error. PropertyName keeps
        // the real member name for matching.
        ValidationHelper.ValidateProperty(this, propertyName, newValue,
            () =>
            {
                UpdateValidationExceptions(propertyName, originPropertyName, true, null, throwException);
            },
            result =>
            {
                UpdateValidationExceptions(propertyName, originPropertyName, false, result, throwException);
            });
    }

    /// <summary>
    /// Gets the ValidationItem based on the give propertyName.
    /// </summary>
    /// <param name="propertyName">The name of the validation item's property.</param>
    /// <returns>IValidationItem.</returns>
    private IValidationItem GetValidationItem(string propertyName) => _validations.FirstOrDefault(p => p.Name == propertyName);

    /// <summary>
    /// Updates the validation exceptions based on the given parameters.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="displayName">Name of the display.</param>
    /// <param name="isValid">if set to <c>true</c> [is valid].</param>
    /// <param name="result">The result.</param>
    /// <param name="throwException">if set to <c>true</c> [throw exception].</param>
    /// <exception cref="System.ComponentModel.DataAnnotations.ValidationException"></exception>
    private void UpdateValidationExceptions(
        string propertyName,
        string displayName,
        bool isValid,
        ValidationResult result = default,
        bool throwException = true)
    {
        // Search for any current Validation Exceptions.
        var exception = ValidationExceptionItems
            .FirstOrDefault(p => p.PropertyName == propertyName);

        // Check for isValid, if so, remove any possible Exception
        if (isValid)
        {
            // There is at most one error item per property, so removing the first match clears
            // that property's error.
            if (exception != null)
            {
                ValidationExceptionItems.Remove(exception);
            }
        }
        // Check whether the validation exception already exists
        // If not, add a new exception item.
        else if (exception == null)
        {
            // An error is added only when none exists yet. An existing item keeps its earlier
            // result even if the new result differs.
            ValidationExceptionItems.Add(new ValidationExceptionItem
            {
                Name = displayName,
                PropertyName = propertyName,
                Result = result
            });
        }

        // Set the HasValidationErrors property
        HasValidationErrors = ValidationExceptionItems.Any();

        // Check whether to throw an exception
        if (isValid || result == null || !throwException)
        {
            // Nothing further happens for a valid value, a missing result or when throwing is
            // disabled.
            return;
        }

        // Throw the new ValidationException
        try
        {
            throw new ValidationException(result.ErrorMessage);
        }
        catch
        {
            // ignored
        }
    }
    #endregion
}
