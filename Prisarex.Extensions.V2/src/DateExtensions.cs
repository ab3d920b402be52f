namespace Prisarex.Extensions.V2;

/// <summary>
///     Class DateExtensions.
/// </summary>
public static class DateExtensions
{
    /// <summary>
    ///     Determines whether this instance is null or empty.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <returns><c>true</c> if the specified target is null or empty; otherwise, <c>false</c>.</returns>
    public static bool IsNullOrEmpty(this DateTime? target)
    {
        // Both null and DateTime.MinValue, the default, count as empty.
        return target == null || target == default(DateTime);
    }
}
