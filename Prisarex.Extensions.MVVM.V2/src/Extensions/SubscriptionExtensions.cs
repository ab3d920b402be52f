#region

using System.Linq.Expressions;
using Prisarex.Extensions.MVVM.V2.Interfaces;
using Prisarex.Extensions.V2;

#endregion

namespace Prisarex.Extensions.MVVM.V2.Extensions;

/// <summary>
/// SubscriptionExtensions Class.
/// </summary>
public static class SubscriptionExtensions
{
    /// <summary>
    /// Subscribes to a Property, using a Lambda Expression.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="property">Expression of the Property Name</param>
    /// <param name="onChanged">The Action to execute when this property OnChanges.</param>
    /// <param name="ownerId">If the Subscription is an inner Subscription, specify the Guid, this
    /// Model uses!</param>
    public static void Subscribe<TClass>(this TClass model,
        Expression<Func<TClass, object>> property,
        Action<object> onChanged,
        Guid? ownerId = null) where TClass : ISubscribe
    {
        // The lambda is turned into the member name before delegating, so subscriptions are keyed
        // by name and are found again by that same name.
        model.Subscribe(
            property.GetPropertyName(),
            onChanged,
            ownerId
        );
    }

    /// <summary>
    /// Subscribes to a Property, using a Lambda Expression.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="property">Expression of the Property Name</param>
    /// <param name="onChanged">The Action to execute when this property OnChanges.</param>
    /// <param name="ownerId">If the Subscription is an inner Subscription, specify the Guid, this
    /// Model uses!</param>
    public static void Subscribe<TClass, TProperty>(this TClass model,
        Expression<Func<TClass, TProperty>> property,
        Action<TProperty> onChanged,
        Guid? ownerId = null)
        where TClass : ISubscribe
    {
        model.Subscribe<TClass, TProperty>(property, onChanged, ownerId);
    }

    /// <summary>
    /// Subscribes to a Property, using a Lambda Expression.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="property">Expression of the Property Name</param>
    /// <param name="ownerId">If the Subscription is an inner Subscription, specify the Guid, this
    /// Model uses!</param>
    public static void ClearSubscriptions<TClass>(this TClass model,
        Expression<Func<TClass, object>> property,
        Guid? ownerId = null)
        where TClass : ISubscribe
    {
        // Only subscriptions for this property name are cleared. ownerId limits the call to one
        // inner model's subscriptions, and null applies no owner filter.
        model.ClearSubscriptions(
            property.GetPropertyName(),
            ownerId
        );
    }
}
