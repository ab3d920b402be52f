using System.Collections;
using System.Linq.Expressions;
using System.Reflection;

namespace Prisarex.Extensions.V2;

/// <summary>
///     Class ModelExtensions.
/// </summary>
public static class ModelExtensions
{
    /// <summary>Derives one or more property names from an expression.</summary>
    /// <param name="expression">The expression.</param>
    /// <returns>System.String.</returns>
    public static string GetPropertyName(this Expression expression)
    {
        switch (expression.NodeType)
        {
            case ExpressionType.Call:
                // Covers calls such as x.Items.Contains(v) by taking the instance, or else the first
                // argument, when it is a property access, and returns "" otherwise.
                return expression is not MethodCallExpression { Arguments.Count: > 0 } methodCallExpression
                    ? ""
                    : (methodCallExpression.Object ?? methodCallExpression.Arguments.First()) is MemberExpression argumentExpression
                        ? argumentExpression.Member.Name
                        : "";
            case ExpressionType.AndAlso:
            case ExpressionType.OrElse:
                // For && and || only the right operand is named; the left one is handled by
                // GetPropertiesFromBinary.
                return (expression as BinaryExpression)?.Right is MemberExpression expressionResult
                    ? expressionResult.Member.Name
                    : "";
            default:
                switch (expression)
                {
                    case MemberExpression memberExpressionResult:
                        return memberExpressionResult.Member.Name;
                    default:
                        {
                            // Other node kinds are assumed to be unary, such as a Convert wrapping
                            // a boxed value; anything else throws InvalidCastException.
                            var operand =
                                ((UnaryExpression)expression).Operand as MemberExpression;
                            return operand != null ? operand.Member.Name : "";
                        }
                }
        }
    }
    
    /// <summary>
    ///     Derives the name of the property.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="expression">The expression.</param>
    /// <returns>System.String.</returns>
    public static string GetPropertyName<T>(this Expression<Func<T>> expression)
    {
        return expression.Body.GetPropertyName();
    }

    /// <summary>
    ///     Derives the name of the property.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="expression">The expression.</param>
    /// <returns>System.String.</returns>
    public static string GetPropertyName<T>(this Expression<Func<T, bool>> expression)
    {
        return expression.Body.GetPropertyName();
    }

    /// <summary>
    ///     Derives the name of the property.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TProperty"></typeparam>
    /// <param name="expression">The expression.</param>
    /// <returns>System.String.</returns>
    public static string GetPropertyName<T, TProperty>(this Expression<Func<T, TProperty>> expression)
    {
        return expression.Body.GetPropertyName();
    }

    /// <summary>
    ///     Derives property name(s).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="expression">The expression.</param>
    /// <returns>System.String.</returns>
    public static IEnumerable<string> GetPropertyNames<T>(this Expression<Func<T, bool>> expression)
    {
        var result = new List<string>();
        var exp = expression.Body;

        // A body like x.A == 1 && x.B == 2 takes the complex branch, while x.A == 1 takes the
        // simple branch and names the left side.
        if (exp is BinaryExpression)
        {
            if (exp.IsComplexBinaryExpression())
            {
                result.AddRange(exp.GetPropertiesFromBinary());
            }
            else
            {
                result.Add(exp.GetPropertyNameFromSimpleBinaryExpression());
            }
        }
        else
        {
            // This passes the lambda itself, not its body, so the Lambda node reaches the unary
            // cast in GetPropertyName.
            result.Add(expression.GetPropertyName());
        }

        // Duplicates are removed, keeping the order in which each name first appears.
        return result
            .GroupBy(x => x)
            .Select(y => y.Key);
    }

    /// <summary>
    ///     Maps the properties.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">The source.</param>
    /// <param name="destination">The destination.</param>
    public static void MapProperties<T>(this T source, T destination)
        where T : class
    {
        // Declared as a class constraint, but null is still possible at runtime, so a null on
        // either side does nothing.
        if (source == null || destination == null)
        {
            return;
        }

        var properties = source.GetType().GetProperties();
        if (properties.Length == 0)
        {
            return;
        }

        // Properties are read from the runtime type of the source; the destination must have the
        // same setters or SetValue throws.
        var writablePropertyCollection = properties.Where(x => x.CanWrite).ToArray();
        foreach (var propertyInfo in writablePropertyCollection)
        {
            var sourceValue = propertyInfo.GetValue(source, null);
            if (sourceValue == null)
            {
                continue;
            }

            var valueType = sourceValue.GetType();

            PropertyInfo? destinationPropertyInfo;
            if (valueType.InheritsFrom<ICollection>())
            {
                if (sourceValue is not IList sourceCollection)
                {
                    continue;
                }

                // Arrays get a new instance of the same length; other collections need a
                // parameterless constructor.
                IList destinationCollection = valueType.BaseType == typeof(Array)
                                                  ? Array.CreateInstance(
                                                      valueType.GetElementType() ?? throw new InvalidOperationException(),
                                                      sourceCollection.Count)
                                                  : (IList)Activator.CreateInstance(valueType)!;

                if (destinationCollection == null)
                {
                    throw new ArgumentNullException(nameof(destinationCollection));
                }

                var index = 0;
                foreach (var item in sourceCollection)
                {
                    var itemType = item?.GetType();
                    // Items with a usable constructor are deep-copied into new instances, while
                    // others are shared by reference with the source.
                    var destinationItem = itemType != null && HasDefaultConstructor(itemType)
                                              ? CreateDefaultInstance(itemType)
                                              : item;

                    item.MapProperties(destinationItem!);

                    if (valueType.BaseType == typeof(Array))
                    {
                        // Items are written in source order, one slot per item.
                        destinationCollection[index++] = destinationItem;
                    }
                    else
                    {
                        destinationCollection.Add(destinationItem);
                    }
                }

                propertyInfo.SetValue(destination, destinationCollection, null);
                continue;
            }
            else
            {
                propertyInfo.SetValue(destination, !valueType.IsValueType && valueType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(valueType) : sourceValue, null);
            }

            // Nested objects are mapped into the new instance assigned above.
            if (sourceValue.GetType().GetProperties().Length == 0)
            {
                continue;
            }

            var sourcePropertyInfo = source.GetType().GetProperty(propertyInfo.Name);
            destinationPropertyInfo = destination.GetType().GetProperty(propertyInfo.Name);
            MapProperties(sourcePropertyInfo?.GetValue(source, null)!, destinationPropertyInfo?.GetValue(destination, null)!);
        }
    }

    /// <summary>
    ///     Gets the properties from binary.
    /// </summary>
    /// <param name="expression">The expression.</param>
    /// <returns>IEnumerable&lt;System.String&gt;.</returns>
    private static IEnumerable<string> GetPropertiesFromBinary(this Expression expression)
    {
        var result = new List<string>();
        var exp = expression;

        // The tree is walked down the left spine; the right sides are recursed into or named
        // directly.
        while (exp is BinaryExpression expNext)
        {
            if (expNext.IsComplexBinaryExpression())
            {
                if (expNext.Right is BinaryExpression expRight)
                {
                    result.AddRange(expRight.GetPropertiesFromBinary());
                }
                else
                {
                    result.Add(expNext.Right.GetPropertyName());
                }
            }
            else
            {
                result.Add(expNext.GetPropertyNameFromSimpleBinaryExpression());
            }

            exp = expNext.Left;
        }

        // The leftmost leaf is named last, so names come out right to left.
        result.Add(exp.GetPropertyName());

        return result;
    }

    /// <summary>
    ///     Determines whether [is complex binary expression] [the specified exp].
    /// </summary>
    /// <param name="exp">The exp.</param>
    /// <returns><c>true</c> if [is complex binary expression] [the specified exp]; otherwise, <c>false</c>.</returns>
    private static bool IsComplexBinaryExpression(this Expression exp)
    {
        return exp is BinaryExpression { NodeType: ExpressionType.AndAlso or ExpressionType.OrElse };
    }

    /// <summary>
    ///     Gets the name of the property name from simple binary expression.
    /// </summary>
    /// <param name="exp">The exp.</param>
    /// <returns>System.String.</returns>
    private static string GetPropertyNameFromSimpleBinaryExpression(this Expression exp)
    {
        return (exp as BinaryExpression)?.Left is MemberExpression memberExpressionResult
                   ? memberExpressionResult.Member.Name
                   : "";
    }

    /// <summary>
    ///     Determines whether the specified type has default constructor.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns><c>true</c> if the specified type has default constructor; otherwise, <c>false</c>.</returns>
    private static bool HasDefaultConstructor(Type type)
    {
        // A public constructor whose parameters are all optional also counts as parameterless.
        return type.GetConstructor(Type.EmptyTypes) != null ||
               type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                   .Count(x => x.GetParameters().All(p => p.IsOptional)) > 0;
    }

    private static object CreateDefaultInstance(Type type)
    {
        var constructor = type.GetConstructor(Type.EmptyTypes) ??
                          type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                              .First(x => x.GetParameters().All(p => p.IsOptional));
        return constructor.Invoke(constructor.GetParameters().Select(_ => Type.Missing).ToArray());
    }
}
