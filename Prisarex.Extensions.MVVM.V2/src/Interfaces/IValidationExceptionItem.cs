using System.ComponentModel.DataAnnotations;

namespace Prisarex.Extensions.MVVM.V2.Interfaces;

/// <summary>
/// Models a validation error generated for a specific property on an MVVM/V2 model.
/// Implementations provide an identifiable error item that can be exposed from
/// <see cref="IValidation"/> via <c>ValidationExceptionItems</c> so views can bind to,
/// display, and track validation problems.
/// </summary>
public interface IValidationExceptionItem
{
	/// <summary>
	/// Gets or sets the identifying name for this validation exception item, typically used to distinguish
	/// one validation error from others associated with the same model or property.
	/// </summary>
	string Name { get; set; }

	/// <summary>
	/// Gets or sets the name of the model property this validation exception belongs to,
	/// so errors can be matched to a specific property while validating the model.
	/// </summary>
	string PropertyName { get; set; }

	/// <summary>
	/// Gets or sets the validation result for this exception item, describing whether the value is valid and any associated validation messages.
	/// </summary>
	ValidationResult Result { get; set; }
}
