using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Prisarex.Extensions.MVVM.V2.Interfaces;

/// <summary>
/// Provides logic to enable a class to notify when it's properties have been changed.
/// </summary>
/// <seealso cref="System.ComponentModel.INotifyPropertyChanged"/>
public interface INotify : INotifyPropertyChanged
{
	/// <summary>
	/// Notifies the consumers of a property change.
	/// </summary>
	/// <typeparam name="T">The class type.</typeparam>
	/// <param name="propertyName">The name of the property the action is coming from.</param>
	/// <param name="newValue">The new value of the property being changed.</param>
	/// <param name="valueReference">The prviate variable. Pass by reference.</param>
	/// <param name="onChanged">An optional action to perform when the property is changed.</param>
	void NotifyOfChange<T>(
		string propertyName,
		T newValue,
		ref T valueReference,
		Action onChanged = null);

	/// <summary>
	/// Notifies the consumers of a property change.
	/// </summary>
	/// <typeparam name="T">The class type.</typeparam>
	/// <param name="newValue">The new value of the property being changed.</param>
	/// <param name="valueReference">The prviate variable. Pass by reference.</param>
	/// <param name="onChanged">An optional action to perform when the property is changed.</param>
	/// <param name="propertyName">The name of the property the action is coming from.</param>
	void NotifyOfChange<T>(
		T newValue, 
		ref T valueReference,
		Action onChanged = null,
		[CallerMemberName] string propertyName = null);

	/// <summary>
	/// Notifies the consumers of a property change.
	/// </summary>
	/// <typeparam name="T">The class type.</typeparam>
	/// <param name="property">The expression to be evaluted to get the property name.</param>
	/// <param name="newValue">The new value of the property being changed.</param>
	/// <param name="valueReference">The prviate variable. Pass by reference.</param>
	/// <param name="onChanged">An optional action to perform when the property is changed.</param>
	void NotifyOfChange<T>(
		Expression<Func<T>> property,
		T newValue,
		ref T valueReference,
		Action onChanged = null);

	/// <summary>
	/// Notifies all subscribers and consumers that a property has changed.
	/// </summary>
	/// <param name="propertyName">The name of the property the action is coming from.</param>
	/// <param name="onChanged">An optional action to perform when the property is changed.</param>
	void UpdateProperty(
		string propertyName = null,
		Action onChanged = null);

	/// <summary>
	/// Notifies all subscribers and consumers that a property has changed.
	/// </summary>
	/// <typeparam name="T">The class type.</typeparam>
	/// <param name="property">The expression to be evaluted to get the property name.</param>
	/// <param name="onChanged">An optional action to perform when the property is changed.</param>
	void UpdateProperty<T>(
		Expression<Func<T>> property = null,
		Action onChanged = null);
}
