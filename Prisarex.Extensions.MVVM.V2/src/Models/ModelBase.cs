using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Prisarex.Extensions.MVVM.V2.Interfaces;
using Prisarex.Extensions.V2;

namespace Prisarex.Extensions.MVVM.V2.Models;

/// <summary>
/// Base class for model objects that support property change notification and subscriptions.
/// </summary>
[Serializable]
public abstract class ModelBase : IModelBase, ISubscribe
{
	/// <summary>
	/// Unique identifier of the model.
	/// </summary>
	public Guid Identifier { get; }

	private bool _isActive;

	/// <summary>
	/// Indicates whether the model is active.
	/// </summary>
	public bool IsActive
	{
		get => _isActive;
		set => NotifyOfChange(value, ref _isActive);
	}

	/// <summary>
	/// Event raised when a property value changes.
	/// Implements <see cref="INotifyPropertyChanged"/> mechanism for notifying subscribers about property modifications.
	/// </summary>
	public event PropertyChangedEventHandler? PropertyChanged;

	/// <summary>
	/// Initializes a new instance of the <see cref="ModelBase"/> class.
	/// </summary>
	protected ModelBase()
	{
		_subscriptions = new List<ISubscriptionItem>();

		Identifier = Guid.NewGuid();
	}

	/// <summary>
	/// Registers a callback for one property, optionally tagged with an owner so it can be removed
	/// alone. A name that GetPropertyExtended cannot resolve throws instead of being stored.
	/// </summary>
	public void Subscribe(string propertyName, Action<object?> onChanged, Guid? ownerId = null)
	{
		var propertyInfo = GetType().GetPropertyExtended(propertyName);
		if (propertyInfo is not null)
		{
			_subscriptions.Add(new SubscriptionItem(propertyName, onChanged, ownerId));
			// For a collection-typed property the collection is also hooked, so item changes raise
			// this property and reach the callback.
			if (propertyInfo.PropertyType.InheritsFrom<INotifyCollectionChanged>())
				SubscribeCollection(propertyInfo);

			return;
		}

		throw new Exception($"Property \"{propertyName}\" could not be found for type " +
		                    $"\"{GetType()}\"!");
	}

	public void Subscribe<TClass>(Expression<Func<TClass?>> property, 
		Action<object?> onChanged, Guid? ownerId = null)
	{
		Subscribe(property.GetPropertyName(), onChanged, ownerId);
	}

	public void Subscribe<TClass, TProperty>(Expression<Func<TClass?, TProperty?>> property,
		Action<TProperty?> onChanged, Guid? ownerId = null)
	{
		var propertyName = property.GetPropertyName<TClass, TProperty>();
		var propertyInfo = GetType().GetPropertyExtended(propertyName);
		if (propertyInfo is not null)
		{
			_subscriptions.Add(new SubscriptionItem<TProperty>(propertyName, onChanged, ownerId));
			if (propertyInfo.PropertyType.InheritsFrom<INotifyCollectionChanged>())
				SubscribeCollection(propertyInfo);

			return;
		}

		throw new Exception($"Property \"{propertyName}\" could not be found for type " +
		                    $"\"{GetType()}\"!");
	}

	/// <summary>
	/// A null or empty name removes every subscription and ignores ownerId; the owner filter
	/// applies only together with a name.
	/// </summary>
	public void ClearSubscriptions(string? propertyName, Guid? ownerId = null)
	{
		if (!string.IsNullOrEmpty(propertyName))
		{
			var notifyItems = _subscriptions.Where(p =>
				p.Name.Equals(propertyName));

			if (ownerId is not null) notifyItems = notifyItems.Where(p => p.OwnerId.Equals(ownerId));

			_subscriptions.RemoveRange(notifyItems);
			if (!_subscriptions.Any(p => p.Name.Equals(propertyName)))
				UnhookCollections(propertyName);

			return;
		}

		_subscriptions.Clear();
		UnhookCollections();
	}

	public void ClearSubscriptions<T>(Expression<Func<T?>> property, Guid? ownerId = null)
	{
		ClearSubscriptions(property.GetPropertyName(), ownerId);
	}

	public void ClearSubscriptions()
	{
		_subscriptions.Clear();
		UnhookCollections();
	}

	private void SubscribeCollection(PropertyInfo property)
	{
		if (!property.PropertyType.InheritsFrom<INotifyCollectionChanged>())
			return;

		// The handler captures the collection instance read here; a collection assigned to the
		// property later is not hooked by this call.
		var value = property.GetValue(this);
		if (value is not INotifyCollectionChanged enumerable)
			return;

		if (_collectionHandlers.TryGetValue(property.Name, out var hooked))
		{
			if (ReferenceEquals(hooked.Collection, enumerable))
				return;

			hooked.Collection.CollectionChanged -= hooked.Handler;
		}

		NotifyCollectionChangedEventHandler handler = (p, e) =>
		{
			if (value is not IEnumerable enumeratedValue)
				return;

			// Items arriving in NewItems are hooked before the parent is raised; removals only
			// raise the parent.
			SubscribeCollectionChildren(enumeratedValue.GetEnumeratedType(), e.NewItems, UpdateParent);
			UpdateParent();

			return;

			void UpdateParent() => UpdateProperty(property.Name);
		};

		enumerable.CollectionChanged += handler;
		_collectionHandlers[property.Name] = (enumerable, handler);
	}

	private void UnhookCollections(string? propertyName = null)
	{
		foreach (var key in _collectionHandlers.Keys
			         .Where(k => propertyName is null || k == propertyName).ToArray())
		{
			var hooked = _collectionHandlers[key];
			hooked.Collection.CollectionChanged -= hooked.Handler;
			_collectionHandlers.Remove(key);
		}
	}

	private static void SubscribeCollectionChildren(Type enumeratedType, ICollection? newItems, 
		Action onParentCollectionChangedAction)
	{
		if (newItems is null || newItems.Count == 0)
			return;

		// The check is on the element type, so items in a collection whose element type lacks
		// ISubscribe are never hooked.
		if (!enumeratedType.InheritsFrom<ISubscribe>())
			return;

		foreach (var item in newItems)
		{
			var subscriptionMember = item as ISubscribe;
			// Every public property of the child forwards to the parent property. These
			// subscriptions carry no owner, so clearing the child by owner never removes them.
			subscriptionMember?.GetType().GetProperties()
				.Apply(x => subscriptionMember.Subscribe(
					x.Name, _ => onParentCollectionChangedAction()));
		}
	}

	private void ProcessSubscriptions(string propertyName)
	{
		// Snapshot, so a callback that subscribes or clears during notification does not alter the
		// list being enumerated.
		var notifyItemsCollection = _subscriptions
			.Where(p => p.Name == propertyName)
			.ToArray();

		if (notifyItemsCollection.Length == 0)
			return;

		foreach (var item in notifyItemsCollection)
		{
			var onChanged = item.OnChangedAction;
			var propertyInfo = GetType().GetPropertyExtended(propertyName);
			if (propertyInfo is not null)
				onChanged?.Invoke(propertyInfo.GetValue(this));
		}
	}

	/// <summary>
	/// Sets the target field value, raises the
	/// changed event if the new value is actually different and, when specified, also assigns
	/// the resulting value to a given property.
	/// </summary>
	/// <typeparam name="T">Field's type</typeparam>
	/// <param name="propertyName">Property's name</param>
	/// <param name="newValue">New value to set to the referenced field</param>
	/// <param name="valueReference">Current value</param>
	/// <param name="onChanged">Method to call after the value has been changed</param>
	public void NotifyOfChange<T>(string? propertyName, T? newValue,
		ref T? valueReference, Action? onChanged = null)
	{
		var canContinue = true;

		// A null new value always resets the field to default and notifies, even if it was null
		// already. Otherwise a value equal by the type's Equals skips both assignment and
		// notification.
		if (!Equals(newValue, null))
		{
			if (newValue.Equals(valueReference))
				canContinue = false;

			if (canContinue)
				valueReference = newValue;
		}
		else
			valueReference = default;

		// Raised only after the field holds the new value, so handlers reading the property see
		// it.
		if (canContinue)
			UpdateProperty(propertyName, onChanged);
	}

	/// <summary>
	/// Sets the target field value, raises the
	/// changed event if the new value is actually different and, when specified, also assigns
	/// the resulting value to a given property.
	/// </summary>
	/// <typeparam name="T">Field's type</typeparam>
	/// <param name="newValue">New value to set to the referenced field</param>
	/// <param name="valueReference">Current value</param>
	/// <param name="onChanged">Method to call after the value has been changed</param>
	/// <param name="propertyName">Property's name</param>
	public void NotifyOfChange<T>(T? newValue, ref T? valueReference, Action? onChanged = null, [CallerMemberName] string? propertyName = null)
	{
		NotifyOfChange(propertyName, newValue, ref valueReference, onChanged);
	}

	/// <summary>
	/// Sets the target field value, raises the
	/// changed event if the new value is actually different and, when specified, also assigns
	/// the resulting value to a given property.
	/// </summary>
	/// <typeparam name="T">Field's type</typeparam>
	/// <param name="property">Property in order to obtain the property name.</param>
	/// <param name="newValue">New value to set to the referenced field</param>
	/// <param name="valueReference">Current value</param>
	/// <param name="onChanged">Method to call after the value has been changed</param>
	public void NotifyOfChange<T>(Expression<Func<T?>> property, T? newValue, ref T? valueReference, Action? onChanged = null)
	{
		NotifyOfChange(property.GetPropertyName(), newValue, ref valueReference, onChanged);
	}

	/// <summary>
	/// Nothing is raised, and onChanged is not called, when the name does not resolve to a property
	/// of this type.
	/// </summary>
	public void UpdateProperty(string? propertyName = null, Action? onChanged = null)
	{
		var propertyInfo = GetType().GetPropertyExtended(propertyName);
		if (propertyInfo is null)
			return;

		OnPropertyChanged(propertyName, onChanged);
	}

	public void UpdateProperty<T>(Expression<Func<T?>> property, Action? onChanged = null)
	{
		UpdateProperty(property.GetPropertyName(), onChanged);
	}

	public override string ToString() => Identifier.ToString();

	/// <summary>
	/// Dispatches a <see cref="PropertyChangedEventArgs"/> to all subscribers that have subscribed for a property update.
	/// </summary>
	/// <param name="propertyName">Property name</param>
	/// <param name="onChanged">Method to call after the value has been changed</param>
	protected void OnPropertyChanged(string? propertyName, Action? onChanged = null)
	{
		// Order: the standard event first, then named subscriptions, then the caller's onChanged.
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		ProcessSubscriptions(propertyName);
		onChanged?.Invoke();
	}

	private readonly IList<ISubscriptionItem> _subscriptions;

	private readonly Dictionary<string, (INotifyCollectionChanged Collection,
		NotifyCollectionChangedEventHandler Handler)> _collectionHandlers = new();
}
