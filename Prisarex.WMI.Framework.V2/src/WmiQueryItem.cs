namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// <see cref="IWmiQueryItem"/>
/// </summary>
public class WmiQueryItem : IWmiQueryItem
{
	/// <inheritdoc/>
	public string PropertyName { get; set; }

	/// <inheritdoc/>
	public string WmiPropertyName { get; set; }

	/// <inheritdoc/>
	public bool IsActive { get; set; }

	/// <summary>
	/// Basic constructor that represents a WMI class property.
	/// </summary>
	/// <param name="propertyName">Model property name to be set.</param>
	/// <param name="wmiPropertyName">WMI class property name.</param>
	/// <param name="isActive">Determines if this property will be used in constructing
	/// the query.</param>
	public WmiQueryItem(
		string propertyName,
		string wmiPropertyName,
		bool isActive = true)
	{
		// New items are active by default, so every added property appears in the SELECT list
		// until turned off.
		PropertyName = propertyName;
		WmiPropertyName = wmiPropertyName;
		IsActive = isActive;
	}
}
