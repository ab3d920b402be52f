namespace Prisarex.Extensions.V2;

/// <summary>
///     Class GuidExtensions.
/// </summary>
public static class GuidExtensions
{
    /// <summary>
    ///     Determines whether this instance is null or empty.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <returns><c>true</c> if the specified target is null or empty; otherwise, <c>false</c>.</returns>
    public static bool IsNullOrEmpty(this Guid? target)
    {
        // Both null and the all-zero Guid count as empty.
        return target == null || target == Guid.Empty;
    }

    /// <summary>Assigns the value if null.</summary>
    /// <param name="guid">The unique identifier.</param>
    /// <returns>Guid.</returns>
    public static Guid AssignValueIfNull(this Guid? guid)
    {
        // A null value maps to the all-zero Guid, which IsNullOrEmpty then reports as empty.
        return guid ?? Guid.Empty;
    }
}
