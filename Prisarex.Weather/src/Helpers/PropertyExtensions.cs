/*
 * Registers an Avalonia direct property for an existing CLR property found by name, so callers
 * pass only the name plus the owner and value types. RegisterDirectProperty looks up the public
 * property by reflection, compiles a typed getter and setter from expression trees, and hands both
 * to AvaloniaProperty.RegisterDirect.
 */
using Avalonia;
using Avalonia.Controls;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;

namespace Prisarex.Weather.Helpers
{
    public static class PropertyExtensions
    {
        /// <summary>
        /// T must derive from ContentControl, and the attribute keeps its public properties
        /// available to reflection when trimming. An unknown name throws ArgumentException at
        /// registration.
        /// </summary>
        public static DirectProperty<T, TU> RegisterDirectProperty<
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] T, TU>(
            string propertyName)
        where T : ContentControl
        {
            var type = typeof(T);
            var propertyInfo = type.GetProperty(propertyName)
                               ?? throw new ArgumentException(
                                   $"Property '{propertyName}' not found on type '{type.FullName}'.",
                                   propertyName);

            var getter = CompileGetter<T, TU>(propertyInfo);
            var setter = CompileSetter<T, TU>(propertyInfo);

            return AvaloniaProperty.RegisterDirect<T, TU>(
                propertyName,
                getter,
                setter);
        }

        private static Func<T, TU> CompileGetter<T, TU>(PropertyInfo propertyInfo)
        {
            // Expression tree: (instance) => (TU)instance.Property
            var instance = Expression.Parameter(typeof(T), "instance");
            var property = Expression.Property(instance, propertyInfo);
            // The conversion lets a property whose declared type differs from TU still yield TU,
            // for example an int read as object. A pair with no defined conversion throws while
            // the expression is built.
            var convert = Expression.Convert(property, typeof(TU));

            return Expression.Lambda<Func<T, TU>>(convert, instance).Compile();
        }

        private static Action<T, TU> CompileSetter<T, TU>(PropertyInfo propertyInfo)
        {
            // Expression tree: (instance, value) => instance.Property = value
            var instance = Expression.Parameter(typeof(T), "instance");
            var value = Expression.Parameter(typeof(TU), "value");
            var property = Expression.Property(instance, propertyInfo);

            // No conversion is applied here, so the property must be writable and accept TU
            // directly. Otherwise building the assignment throws.
            var assign = Expression.Assign(property, value);
            return Expression.Lambda<Action<T, TU>>(assign, instance, value).Compile();
        }
    }
}
