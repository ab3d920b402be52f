namespace Prisarex.Extensions.MVVM.V2.Interfaces;

/// <summary>
/// Represents an item that can be validated, exposing its identifier and an optional
/// user-friendly display name used in validation results.
/// </summary>
public interface IValidationItem
{
	/// <summary>
	/// Gets or sets the identifier for this validation item, typically used to
	/// associate validation requests with a specific element.
	/// </summary>
	string Name { get; set; }

	/// <summary>
	/// Gets or sets a user-friendly display name used by validation to describe this
	/// item in messages or results.
	/// </summary>
	string FriendlyName { get; set; }
}
