using System.Collections.ObjectModel;
using System.Reflection;

namespace Prisarex.Extensions.V2;

/// <summary>
///     Class TypeExtensions.
/// </summary>
public static class TypeExtensions
{
    /// <summary>
    ///     Finds a property on the specified <see cref="Type" />, including in any of the type's implemented interfaces.
    /// </summary>
    /// <param name="type">This type.</param>
    /// <param name="propertyName">The name of the property to find.</param>
    /// <returns>A <see cref="PropertyInfo" /> instance if found; otherwise, <see langword="null" />.</returns>
    public static PropertyInfo? GetPropertyExtended(this Type type, string propertyName)
    {
        // Property lookup on an interface type does not include inherited interfaces, so each one
        // is searched in turn and the first match wins.
        var propertyInfo = type.GetProperty(propertyName);

        if (propertyInfo != null)
        {
            return propertyInfo;
        }

        foreach (var interfaceType in type.GetInterfaces())
        {
            propertyInfo = interfaceType.GetProperty(propertyName);
            if (propertyInfo != null)
            {
                return propertyInfo;
            }
        }

        return null;
    }

    /// <summary>
    ///     Determines whether this instance is  of the generic type defined by <typeparamref name="T" />.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="type">The type.</param>
    /// <returns><c>true</c> if the instance is of the specified generic type; otherwise, <c>false</c>.</returns>
    public static bool InheritsFrom<T>(this Type type)
    {
        return type.InheritsFrom(typeof(T));
    }

    /// <summary>
    ///     Determines whether the candidate type inherits from the target type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <returns><c>true</c> if [has instance of type] [the specified candidate]; otherwise, <c>false</c>.</returns>
    public static bool InheritsFrom(this Type type, Type targetType)
    {
        // Matching is done against the implemented interfaces, so only interfaces count, never base classes;
        // passing a class type gives false.
        return Array.IndexOf(type.GetInterfaces(), targetType) >= 0;
    }

    /// <summary>
    ///     Determines whether the specified type is an observable collection.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns><c>true</c> if the specified type is observable collection; otherwise, <c>false</c>.</returns>
    public static bool IsObservableCollection(this Type type)
    {
        return type.IsObservableCollectionEvaluation(typeof(ObservableCollection<>));
    }

    /// <summary>
    ///     Determines whether the candidate is an observable collection.
    /// </summary>
    /// <param name="candidate">The candidate.</param>
    /// <returns><c>true</c> if [is observable collection] [the specified candidate]; otherwise, <c>false</c>.</returns>
    public static bool IsObservableCollection(this object? candidate)
    {
        return candidate != null && candidate.GetType().IsObservableCollection();
    }

    /// <summary>
    ///     Determines whether the candidate collection is the same as the target collection.
    /// </summary>
    /// <param name="type">The candidate.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <returns><c>true</c> if [is observable collection evaluation] [the specified candidate]; otherwise, <c>false</c>.</returns>
    private static bool IsObservableCollectionEvaluation(this Type type, Type targetType)
    {
        // Only closed ObservableCollection<T> types match exactly, not types derived from it.
        return type.IsGenericType &&
               !type.IsGenericTypeDefinition &&
               type.GetGenericTypeDefinition() == targetType;
    }
}
