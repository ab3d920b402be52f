#region

using System.Linq.Expressions;
using Prisarex.Extensions.MVVM.V2.Interfaces;
using Prisarex.Extensions.V2;

#endregion

namespace Prisarex.Extensions.MVVM.V2.Extensions;

/// <summary>
/// ModelBaseExtension Class.
/// </summary>
public static class ModelBaseExtensions
{
    /// <summary>
    /// Notifies a Property has been changed.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="property">Expression of the Property Name</param>
    /// <param name="newValue">The new value to notify of.</param>
    /// <param name="onChanged">Additional action to execute on successfully notify the property as changed.</param>
    /// <param name="valueReference">The value reference to check against.</param>
    public static void NotifyOfChange<T, TValue>(this T model,
        Expression<Func<T, object>> property,
        TValue newValue,
        ref TValue valueReference,
        Action onChanged = null) where T : INotify
    {
        // The lambda is reduced to a property name, so a renamed property is caught at compile
        // time rather than leaving a stale string.
        model.NotifyOfChange(property.GetPropertyName(),
            newValue, ref valueReference, onChanged);
    }

    /// <summary>
    /// Notifies a Property has been changed.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="property">Expression of the Property Name</param>
    /// <param name="onChanged">Additional action to execute on successfully notify the property as changed.</param>
    public static void UpdateProperty<T>(this T model,
        Expression<Func<T, object>> property,
        Action onChanged = null)
        where T : INotify
    {
        // This re-raises change notification for the named property without storing a value.
        model.UpdateProperty(property.GetPropertyName(), onChanged);
    }
}
