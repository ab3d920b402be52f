/*
 * Reflection and expression-tree helpers for model objects. The GetPropertyName methods read
 * member names out of lambdas such as x => x.Name or x => x.Age > 3. GetPropertyNames walks chains
 * of && and || to collect each member named as a bare operand or on the left of a comparison.
 * DeepCopy clones through a BinaryFormatter round trip, and MapProperties copies writable
 * properties between objects by reflection, creating fresh instances for reference-type values and
 * collection items and recursing into them. The private helpers at the end classify binary nodes
 * and read their operands for the name walkers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using System.Collections;
using System.Reflection;

namespace Prisarex.Extensions
{
    public static class ModelExtensions
    {
        /// <summary>
        /// Looks at the node and at most one level below it. A member access gives its own name,
        /// and a unary wrapper, such as the Convert around x.Age in an object-returning lambda,
        /// gives its operand's name. Any other node type in the default branch makes the cast to
        /// UnaryExpression throw InvalidCastException; the remaining unresolved shapes give an
        /// empty string.
        /// </summary>
        public static string GetPropertyName(this Expression expression)
        {
            switch (expression.NodeType)
            {
                // Handles calls such as x.Items.Contains(v), taking the name from the instance, or
                // else the first argument, when it is a member access.
                case ExpressionType.Call:
                    var e = expression as MethodCallExpression;

                    if (e == null || !e.Arguments.Any()) return "";

                    var memberExpression = (e.Object ?? e.Arguments.First()) as MemberExpression;

                    return memberExpression?.Member.Name ?? "";
                // For && or || only the right operand is read: x.A && x.IsActive gives IsActive,
                // and a comparison on the right gives an empty string.
                case ExpressionType.AndAlso:
                case ExpressionType.OrElse:
                    var op = expression as BinaryExpression;

                    if (op == null) return "";

                    var right = op.Right as MemberExpression;

                    return right?.Member.Name ?? "";
                default:
                    var exp = expression as MemberExpression;
                    if (exp != null) return exp.Member.Name;

                    var operand = ((UnaryExpression)expression).Operand;

                    exp = operand as MemberExpression;

                    return exp?.Member.Name ?? "";
            }
        }

        public static string GetPropertyName<T>(this Expression<Func<T>> expression)
        {
            return GetPropertyName(expression.Body);
        }

        public static string GetPropertyName<T>(this Expression<Func<T, bool>> expression)
        {
            return GetPropertyName(expression.Body);
        }

        public static string GetPropertyName<T, TProperty>(this Expression<Func<T, TProperty>> expression)
        {
            return GetPropertyName(expression.Body);
        }

        /// <summary>
        /// Trace for (x.A &gt; 1 &amp;&amp; x.B == 2) || x.C: the walker returns C, B, B, A, A, and
        /// the final grouping keeps each name once in first-seen order, giving C, B, A. A single
        /// comparison gives its left member, and any other body goes through GetPropertyName.
        /// </summary>
        public static IEnumerable<string> GetPropertyNames<T>(this Expression<Func<T, bool>> expression)
        {
            var memberNames = new List<string>();

            var expBody = expression.Body;

            if (expBody is BinaryExpression)
            {
                if (IsComplexBinaryExpression(expBody))
                {
                    memberNames.AddRange(GetPropertiesFromBinary(expBody));
                }
                else
                {
                    memberNames.Add(GetPropertyNameFromSimpleBinaryExpression(expBody));
                }
            }
            else
            {
                memberNames.Add(GetPropertyName<T>(expression));
            }
            // GroupBy yields keys in the order they first appear, so this acts as an order-keeping
            // Distinct.
            return memberNames.GroupBy(x => x).Select(y => y.Key);
        }

        /// <summary>
        /// Round-trips the whole object graph through binary serialization, so every type reached
        /// must be serializable or Serialize throws SerializationException; the result is a
        /// separately built graph.
        /// </summary>
        public static T DeepCopy<T>(this T oSource)
        {
            using (var stream = new MemoryStream())
            {
                var myBinaryFormatter = new BinaryFormatter();

                myBinaryFormatter.Serialize(stream, oSource);
                // Rewinds the stream so Deserialize reads from the start of what was just written.
                stream.Position = 0;

                return (T)myBinaryFormatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Copies each writable public property, read through source's runtime type; null values
        /// are skipped, leaving destination's value as it was. Example: for a Person whose Address
        /// is set, destination.Address becomes a new Address from its parameterless constructor,
        /// and the recursion then copies the Address's own writable properties into it.
        /// </summary>
        public static void MapProperties<T>(this T source, T destination) where T : class
        {
            if (source == null || destination == null) return;

            var properties = source.GetType().GetProperties();

            if (!properties.Any()) return;

            foreach (var currentProp in properties.Where(x => x.CanWrite))
            {
                var value = currentProp.GetValue(source, null);
                if (value == null) continue;

                var valueType = value.GetType();

                // Only values implementing the non-generic ICollection and IList are rebuilt:
                // arrays get a new array of the same length, and other lists get a new instance of
                // their own type through its parameterless constructor.
                if (valueType.InheritsFrom<ICollection>())
                {
                    var collection = value as IList;

                    if (collection == null)
                    {
                        continue;
                    }

                    var newCollection = valueType.BaseType == typeof(Array) ? (IList)Array.CreateInstance(valueType.GetElementType(), collection.Count) : (IList)Activator.CreateInstance(valueType);

                    if (newCollection == null)
                    {
                        continue;
                    }

                    var index = 0;
                    foreach (var item in collection)
                    {

                        // An item whose type has a usable constructor is copied into a new
                        // instance by recursion; other items, and null ones, go into the new
                        // collection as they are.
                        var newInstance = item != null && HasDefaultConstructor(item.GetType()) ? Activator.CreateInstance(item.GetType(), BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, new object[0], null) : item;
                        MapProperties(item, newInstance);

                        if (valueType.BaseType == typeof(Array))
                        {
                            // Each item goes to the slot matching its position in the source
                            // array.
                            newCollection[index++] = newInstance;
                        }
                        else
                        {
                            newCollection.Add(newInstance);
                        }
                    }

                    currentProp.SetValue(destination, newCollection, null);
                    continue;
                }
                else
                {
                    // Value types, and reference types with no parameterless constructor such as
                    // string, are assigned directly; other reference types get a new empty
                    // instance that the recursion below fills.
                    var newValue = !valueType.IsValueType && valueType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(valueType) : value;
                    currentProp.SetValue(destination, newValue, null);
                }

                // The recursion runs only when the value's type exposes properties.
                var childProperties = value.GetType().GetProperties();

                if (!childProperties.Any())
                {
                    continue;
                }

                // Reading the value back from destination yields the new instance just assigned,
                // so the nested copy fills it rather than the source's object.
                var sourcePropertyInfo = source.GetType().GetProperty(currentProp.Name);
                var destinationPropertyInfo = destination.GetType().GetProperty(currentProp.Name);

                // The recursion receives the property values so nested objects are mapped too.
                MapProperties(sourcePropertyInfo?.GetValue(source, null), destinationPropertyInfo?.GetValue(destination, null));
            }
        }

        #region Internal Methods

        /// <summary>
        /// Walks down the left side of nested &amp;&amp; and || nodes. At each level it collects
        /// the right operand's names, recursing when that operand is itself binary, and then moves
        /// left. Names therefore come out rightmost first, and a comparison reached this way can
        /// contribute its left member twice, which GetPropertyNames removes.
        /// </summary>
        private static IEnumerable<string> GetPropertiesFromBinary(this Expression expression)
        {
            var names = new List<string>();
            var expBody = expression;
            while (expBody is BinaryExpression)
            {
                var bExp = expBody as BinaryExpression;
                if (IsComplexBinaryExpression(bExp))
                {
                    var bExpRight = bExp.Right as BinaryExpression;
                    if (bExpRight != null)
                    {
                        names.AddRange(GetPropertiesFromBinary(bExpRight));
                    }
                    else
                    {
                        names.Add(GetPropertyName(bExp.Right));
                    }
                }
                else
                {
                    names.Add(GetPropertyNameFromSimpleBinaryExpression(bExp));
                }
                expBody = bExp.Left;
            }

            // Adds the name of the leftmost non-binary node where the walk stopped.
            names.Add(GetPropertyName(expBody));
            return names;
        }

        /// <summary>
        /// True only for &amp;&amp; and ||; comparisons and arithmetic count as simple.
        /// </summary>
        private static bool IsComplexBinaryExpression(this Expression exp)
        {
            var e = exp as BinaryExpression;

            if (e == null) return false;

            return (e.NodeType == ExpressionType.AndAlso || e.NodeType == ExpressionType.OrElse);
        }

        /// <summary>
        /// Reads only the left operand: x.Age &gt; 3 gives Age, while 3 &lt; x.Age gives an empty
        /// string.
        /// </summary>
        private static string GetPropertyNameFromSimpleBinaryExpression(this Expression exp)
        {
            var e = exp as BinaryExpression;

            if (e == null) return "";

            var memberExpression = e.Left as MemberExpression;

            return memberExpression?.Member.Name ?? "";
        }

        private static bool HasDefaultConstructor(Type type)
        {
            // A constructor whose parameters are all optional also counts; the copy binds it with
            // its default values.
            return (type.GetConstructor(Type.EmptyTypes) != null) ||
                   type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                       .Any(x => x.GetParameters().All(p => p.IsOptional));
        }
        #endregion
    }
}
