namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Model to assist user in building WMI queries with common properties.
/// </summary>
public interface IWmiQueryItem
{
	/// <summary>
	/// Model property name.
	/// </summary>
	string PropertyName { get; set; }

	/// <summary>
	/// WMI class property name.
	/// </summary>
	string WmiPropertyName { get; set; }

	/// <summary>
	/// Determines if the WMI class property will be used during
	/// query construction.
	/// </summary>
	bool IsActive { get; set; }
}
