/*
 * Wraps a Language value with a display name read once at construction from the enum member's
 * Description attribute. Equality, hashing and both operator pairs compare only the wrapped
 * Language, so two instances built from the same value are interchangeable.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.ComponentModel;

namespace Prisarex.Weather.Models;

public class LocalizedLanguage
{
    private readonly Language _language;

    public Language Language => _language;

    public string DisplayName {get; }

    public LocalizedLanguage(Language language)
    {
        _language   = language;
        DisplayName = GetDescriptionFromEnum(language);
    }

    /// <summary>
    /// Finds the public static field named after the value. A value with no named member, such as
    /// an integer cast to Language, gets no field and falls back to its numeric text.
    /// </summary>
    [UnconditionalSuppressMessage(
        "Trimming",
        "IL2075",
        Justification = "Language enum is sealed and all public fields are preserved."
    )]
    private static string GetDescriptionFromEnum(Language language)
    {
        string name = language.ToString();

        FieldInfo? field = typeof(Language)
            .GetField(name, BindingFlags.Public | BindingFlags.Static);

        string? description = field
            ?.GetCustomAttribute<DescriptionAttribute>()
            ?.Description;

        // A missing, empty or whitespace description falls back to the enum member name.
        if (string.IsNullOrWhiteSpace(description))
            return name;

        return description;
    }

    public override string ToString()
        => DisplayName;

    public override bool Equals(object? obj)
        => obj is LocalizedLanguage other && _language == other._language;

    public override int GetHashCode()
        => _language.GetHashCode();

    /// <summary>
    /// A null wrapper never equals any Language value.
    /// </summary>
    public static bool operator ==(LocalizedLanguage? left, Language right)
        => left is not null && left._language == right;

    public static bool operator !=(LocalizedLanguage? left, Language right)
        => !(left == right);

    /// <summary>
    /// Comparing the lifted nullable values makes two null operands equal.
    /// </summary>
    public static bool operator ==(LocalizedLanguage? left, LocalizedLanguage? right)
        => left?._language == right?._language;

    public static bool operator !=(LocalizedLanguage? left, LocalizedLanguage? right)
        => !(left == right);
}
