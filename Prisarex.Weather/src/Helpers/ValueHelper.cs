/*
 * Checks nullable doubles before use: a value is usable only when present and finite, and positive
 * only when usable and above zero.
 */
namespace Prisarex.Weather.Helpers
{
    public static class ValueHelper
    {
        public static bool IsUsableNumber(this double? value)
        {
            return value.HasValue
                   && !double.IsNaN(value.Value)
                   && !double.IsInfinity(value.Value);
        }

        public static bool IsPositive(this double? value)
        {
            return value.IsUsableNumber()
                   && value.Value > 0;
        }
    }
}
