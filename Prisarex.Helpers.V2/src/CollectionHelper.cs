using System.Reflection;

namespace Prisarex.Helpers.V2
{
    public static class CollectionHelper
    {
        /// <summary>
        /// Automatically generate output type (based on the provided model type) base on the type of source.
        /// </summary>
        /// <typeparam name="TSource">Source Type</typeparam>
        /// <typeparam name="TDestination">Model Type / Destination</typeparam>
        /// <param name="source">List of the source type. Required to detect the that type.</param>
        /// <returns>Return an IEnumerable type based on the provided model  type(TDestination)</returns>
        public static IEnumerable<TDestination> Convert<TSource, TDestination>(this IEnumerable<TSource> source)
            where TDestination : new()
        {
            // The list is filled eagerly, so every item is mapped before this returns and a
            // failure in one item surfaces here rather than during later enumeration.
            return new List<TDestination>(source.Select(ConvertItem<TSource, TDestination>)).AsEnumerable();
        }
        /// <summary>
        /// Automatically convert or map the provided item to specific type.
        /// </summary>
        /// <typeparam name="TSource">Source Type</typeparam>
        /// <typeparam name="TDestination">Model Type / Destination</typeparam>
        /// <param name="item">Item to be converted</param>
        /// <returns>Return an item based on the provided model type(TDestination)</returns>
        public static TDestination ConvertItem<TSource, TDestination>(this TSource item)
            where TDestination : new()
        {
            var dest = new TDestination();
            // Properties are read from the runtime type of the item, not TSource, so members of a
            // derived type are copied too; a null item throws here.
            PropertyInfo[] props = item!.GetType().GetProperties();

            foreach (PropertyInfo prop in props)
            {
                object? val = prop.GetValue(item, null);
                object? value = val;

                // Matching is by name only; a destination property with the same name but an
                // incompatible type fails in SetValue and is skipped by the empty catch.
                PropertyInfo? destProp = dest.GetType().GetProperty(prop.Name);

                if (destProp is not null)
                {
                    try
                    {
                        if (IsList(prop))
                        {
                            // Nested conversion happens when the element types of the source and
                            // destination lists differ; a list with the same element type is
                            // assigned as the same list instance.
                            Type? sourcePropType = prop.PropertyType.GetGenericArguments()[0];
                            Type? destPropType = destProp.PropertyType.IsGenericType ? destProp.PropertyType.GetGenericArguments()[0] : null;
                            if (val is not null && destPropType is not null && destPropType != sourcePropType)
                            {
                                MethodInfo? convertListMethod = typeof(CollectionHelper).GetMethod("Convert", BindingFlags.Static | BindingFlags.Public);
                                if (convertListMethod is not null)
                                {
                                    // Reflection reaches the generic Convert so the element types
                                    // known only at run time can be supplied.
                                    value = convertListMethod.MakeGenericMethod(sourcePropType, destPropType).Invoke(null, new[] { val });
                                }
                            }
                        }

                        destProp.SetValue(dest, value, null);
                    }
                    catch { }
                }
            }

            return dest;
        }

        private static bool IsList(PropertyInfo prop)
        {
            // Only an exact List<T> counts; arrays, IList<T> and other collections are copied
            // as-is.
            return prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition().ToString() == "System.Collections.Generic.List`1[T]";
        }
    }
}
