namespace Prisarex.Extensions.MVVM.V2.Interfaces;

/// <summary>
/// Represents a single property change subscription entry.
/// </summary>
public interface ISubscriptionItem
{
	/// <summary>
	/// Gets or sets the unique identifier of the entity that owns this subscription,
	/// enabling scoped subscription clearing by owner.
	/// </summary>
	Guid? OwnerId { get; set; }

	/// <summary>
	/// Gets or sets the name of the property being subscribed to.
	/// </summary>
	string Name { get; set; }

	/// <summary>
	/// Gets or sets the action invoked when the subscribed property changes.
	/// The caller must cast the parameter to the correct type.
	/// </summary>
	Action<object> OnChangedAction { get; set; }
}

/// <summary>
/// Represents a strongly-typed property change subscription entry.
/// </summary>
/// <typeparam name="T">The type of the property being subscribed to.</typeparam>
public interface ISubscriptionItem<T> : ISubscriptionItem
{
	/// <summary>
	/// Gets or sets the typed action invoked when the subscribed property changes,
	/// passing the property value directly without requiring a cast.
	/// </summary>
	new Action<T> OnChangedAction { get; set; }
}
