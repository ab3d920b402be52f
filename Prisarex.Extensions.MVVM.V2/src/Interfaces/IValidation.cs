using System.Collections.ObjectModel;

namespace Prisarex.Extensions.MVVM.V2.Interfaces;

/// <summary>
/// Tracks validation configuration, state, and results for an MVVM class,
/// such as which properties are validated and the resulting validation errors.
/// </summary>
public interface IValidation
{
	/// <summary>
	/// Gets or sets the collection of validation exceptions currently produced by running validation against the model.
	/// </summary>
	ObservableCollection<IValidationExceptionItem> ValidationExceptionItems { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether any validation errors exist for this model, such as when <see cref="ValidationExceptionItems"/> contains entries.
	/// </summary>
	bool HasValidationErrors { get; set; }

	/// <summary>
	/// Adds a validation rule for a specific property so it will be included when validation is run.
	/// </summary>
	/// <param name="propertyName">The name of the property to validate.</param>
	/// <param name="friendlyName">An optional user-friendly name to use in validation messages for the property.</param>
	void AddValidation(string propertyName, string friendlyName = null);

	/// <summary>
	/// Removes all validation registrations for the specified property name.
	/// </summary>
	/// <param name="propertyName">The name of the property whose validations should be removed.</param>
	void RemoveValidation(string propertyName);

	/// <summary>
	/// Removes all registered validations and clears any existing validation results,
	/// such as clearing <see cref="ValidationExceptionItems"/>.
	/// </summary>
	void ClearValidation();

	/// <summary>
	/// Executes validation for all registered properties, populating <see cref="ValidationExceptionItems"/> with any errors
	/// and updating interface state (such as <see cref="HasValidationErrors"/>) to reflect the result.
	/// </summary>
	void ValidateAll();
}
