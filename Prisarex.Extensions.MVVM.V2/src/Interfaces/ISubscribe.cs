using System.Linq.Expressions;

namespace Prisarex.Extensions.MVVM.V2.Interfaces;

/// <summary>
/// Provides an interface that enables a class to subsribe to events when properties have changed.
/// </summary>
public interface ISubscribe
{
	/// <summary>
	/// Add a subscriber to a property change.
	/// </summary>
	/// <param name="propertyName">The name of the property the action is coming from.</param>
	/// <param name="onChanged">An action to perform when the property is changed.</param>
	/// <param name="ownerId">The scope owner of the subscription.</param>
	void Subscribe(
		string propertyName,
		Action<object> onChanged,
		Guid? ownerId = null);

	/// <summary>
	/// Add a subscriber to a property change.
	/// </summary>
	/// <param name="property">The expression to be evaluated to get the property name.</param>
	/// <param name="onChanged">An action to perform when the property is changed.</param>
	/// <param name="ownerId">The scope owner of the subscription.</param>
	void Subscribe<TClass>(
		Expression<Func<TClass>> property,
		Action<Object> onChanged,
		Guid? ownerId = null);

	/// <summary>
	/// Add a subscriber to a property change. 
	/// </summary>
	/// <param name="property">The expression to be evaluated to get the property name.</param>
	/// <param name="onChanged">An action to perform when the property is changed.</param>
	/// <param name="ownerId">The scope owner of the subscription.</param>
	void Subscribe<TClass, TProperty>(
		Expression<Func<TClass, TProperty>> property, 
		Action<TProperty> onChanged,
		Guid? ownerId = null);

	/// <summary>
	/// Clears the subscriptions of a property, optionally scoped by <paramref name="ownerId"/>.
	/// </summary>
	/// <param name="propertyName">
	/// The name of the property whose subscriptions are cleared.
	/// </param>
	/// <param name="ownerId">
	/// Scopes the clear to subscriptions owned by this ID.
	/// </param>
	void ClearSubscriptions(string propertyName, Guid? ownerId = null);

	/// <summary>
	/// Clears the subscriptions of a property, optionally scoped by <paramref name="ownerId"/>.
	/// </summary>
	/// <param name="property">
	/// An expression identifying the property whose subscriptions are cleared.
	/// </param>
	/// <param name="ownerId">
	/// Scopes the clear to subscriptions owned by this ID.
	/// </param>
	void ClearSubscriptions<T>(Expression<Func<T>> property, Guid? ownerId = null);

	/// <summary>
	/// Clears all subscriptions.
	/// </summary>
	void ClearSubscriptions();
}
