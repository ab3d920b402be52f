/*
 * Reflection helpers over Type. They look up properties including those reachable only through
 * implemented interfaces, test a type against its interfaces, read the first generic argument of a
 * sequence's runtime type, and detect a closed ObservableCollection<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Prisarex.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Type.GetProperty misses properties an interface type gets from its base interfaces, and
        /// explicit interface implementations on a class. Those are found by trying each interface
        /// in GetInterfaces order, where the first match wins. Returns null when no property has
        /// the name.
        /// </summary>
        public static PropertyInfo GetPropertyExtended(this Type type, string propertyName)
        {
            var info = type.GetProperty(propertyName);
            if (info != null) return info;

            foreach (var t in type.GetInterfaces())
            {
                info = t.GetProperty(propertyName);
                if (info != null) return info;
            }

            return null;
        }

        public static bool InheritsFrom<T>(this Type type)
        {
            return InheritsFrom(type, typeof(T));
        }

        public static bool InheritsFrom(this Type type, Type targetType)
        {
            // Matches against the implemented interfaces, so this only detects interfaces, never
            // base classes.
            return Array.IndexOf(type.GetInterfaces(), targetType) >= 0;
        }

        public static Type GetInnerType(this IEnumerable list)
        {
            var types = list.GetType().GetGenericArguments();

            // List<string> gives string; arrays and non-generic types give null.
            return types.Any()
                       ? types.First() // Type is IEnumerable<T>;
                       : null; // Type is Array
        }

        public static bool IsObservableCollection(this Type type)
        {
            return IsObservableCollectionEvaluation(type, typeof(ObservableCollection<>));
        }

        private static bool IsObservableCollectionEvaluation(this Type type, Type targetType)
        {
            // Compares the exact generic definition, so the open ObservableCollection<> itself and
            // any subclass give false.
            return type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition() == targetType;
        }
    }
}
