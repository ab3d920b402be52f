#region

using System;
using Prisarex.Extensions.MVVM.V2.Interfaces;

#endregion

namespace Prisarex.Extensions.MVVM.V2.Models;

/// <summary>
/// SubscriptionItems hold references to Actions that perform on
/// change of a property. These action get executed on successful
/// notify OfChange events.
/// </summary>
public class SubscriptionItem : ISubscriptionItem
{
    #region --- Subscription Item (ModelBase) ---
    /// <summary>
    /// Gets or sets the OwnerId. Will only be set, if the Item is an inner Subscription!
    /// </summary>
    /// <value>The OwnerId.</value>
    public Guid? OwnerId { get; set; }

    /// <summary>
    /// Gets or sets the Property Name.
    /// </summary>
    /// <value>The Name.</value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the Action to Execute.
    /// </summary>
    /// <value>The OnChangedAction.</value>
    public Action<object> OnChangedAction { get; set; }
    #endregion

    #region --- Initialization ---
    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionItem"/> class. Default Constructor
    /// </summary>
    public SubscriptionItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionItem"/> class.
    /// </summary>
    /// <param name="name">The property name to subscribe to.</param>
    /// <param name="onChanged">The Action to execute when this property is OnChanged().</param>
    /// <param name="ownerId">If the Subscription is an inner Subscription, specify the Guid, this
    /// Model uses!</param>
    public SubscriptionItem(string name, Action<object> onChanged, Guid? ownerId = null)
        : this()
    {
        // No argument is checked, so a null name or action is stored as given. OwnerId stays null
        // unless the subscription belongs to an inner model.
        Name = name;
        OnChangedAction = onChanged;
        OwnerId = ownerId;
    }
    #endregion
}

/// <summary>
/// SubscriptionItems hold references to Actions, and perform the Action on
/// change of a property. These action get executed on successful
/// notify OfChange events.
/// </summary>
public class SubscriptionItem<T> : ISubscriptionItem<T>, ISubscriptionItem
{
    #region --- Subscription Item (ModelBase) ---
    /// <summary>
    /// Gets or sets the OwnerId. Will only be set, if the Item is an inner Subscription!.
    /// </summary>
    /// <value>The OwnerId.</value>
    public Guid? OwnerId { get; set; }

    /// <summary>
    /// Gets or sets the Property Name.
    /// </summary>
    /// <value>The Name.</value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the Action to Execute.
    /// </summary>
    /// <value>The OnChangedAction.</value>
    public Action<T> OnChangedAction { get; set; }

    /// <summary>
    /// Gets or sets the Action to Execute.
    /// </summary>
    /// <value>The OnChangedAction.</value>
    Action<object> ISubscriptionItem.OnChangedAction
    {
        // Each read returns a new wrapper, so two reads never compare equal as delegates. The
        // argument is cast to T. A value of another type throws InvalidCastException, and null
        // throws when T is a value type. A null typed action makes the wrapper do nothing.
        get => obj => { OnChangedAction?.Invoke((T)obj); };
        // Stores a typed wrapper around the untyped action, so the typed and untyped properties
        // always refer to the same handler. Assigning null clears the handler.
        set => OnChangedAction = value is null ? null : arg => value(arg);
    }
    #endregion

    #region --- Initialization ---
    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionItem"/> class. Default Constructor
    /// </summary>
    public SubscriptionItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionItem"/> class.
    /// </summary>
    /// <param name="name">The property name to subscribe to.</param>
    /// <param name="onChanged">The Action to execute when this property is OnChanged().</param>
    /// <param name="ownerId">If the Subscription is an inner Subscription, specify the Guid, this
    /// Model uses!</param>
    public SubscriptionItem(string name, Action<T> onChanged, Guid? ownerId = null)
        : this()
    {
        // As in the untyped class, values are stored without checks. OwnerId null marks a
        // subscription that is not an inner one.
        Name = name;
        OnChangedAction = onChanged;
        OwnerId = ownerId;
    }
    #endregion
}
