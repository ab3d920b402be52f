using System.ComponentModel;
using System.Reflection;

namespace Prisarex.Extensions.V2;

/// <summary>
///     Class EnumExtensions.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    ///     Gets the specified value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value">The value.</param>
    /// <returns>T.</returns>
    /// <exception cref="System.ArgumentException">T must be an enumerated type</exception>
    public static T GetEnumFromDescription<T>(string value) where T : struct, IConvertible
    {
        // The check runs at runtime because the struct and IConvertible constraint still admits
        // types such as int.
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("T must be an enumerated type");
        }

        // The first member whose description, or name when it has no description, equals the text
        // wins; the comparison is ordinal and case-sensitive.
        foreach (var result in from result in Enum.GetValues(typeof(T)).Cast<T>().ToArray()
                 where (result as Enum)?.ToDescription() == value
                 select result)
        {
            return result;
        }

        // When nothing matches, default(T) is returned, the member with value 0, rather than an
        // exception being thrown.
        return default;
    }

    /// <summary>
    ///     To the description.
    /// </summary>
    /// <param name="en">The en.</param>
    /// <returns>System.String.</returns>
    public static string ToDescription(this Enum en)
    {
        // A combined flags value or an undefined number has no member of that name, so its
        // ToString text is returned.
        var memInfos = en.GetType().GetMember(en.ToString());
        if (memInfos.Length == 0)
        {
            return en.ToString();
        }

        if (memInfos.First().GetCustomAttributes(typeof(DescriptionAttribute), false) is not DescriptionAttribute[]
            { Length: > 0 } attrs)
        {
            return en.ToString();
        }

        return attrs.First().Description;
    }

    /// <summary>
    ///     Converts to enum.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="str">The string.</param>
    /// <returns>T.</returns>
    /// <exception cref="System.ArgumentException">T must be an enumerated type</exception>
    public static T ToEnum<T>(this string str) where T : struct, IConvertible
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("T must be an enumerated type");
        }

        // Member names are matched exactly and case-sensitively; anything else gives default(T).
        foreach (var result in from result in Enum.GetValues(typeof(T)).Cast<T>().ToArray()
                 where result.ToString()!.Equals(str)
                 select result)
        {
            return result;
        }

        return default;
    }
}
