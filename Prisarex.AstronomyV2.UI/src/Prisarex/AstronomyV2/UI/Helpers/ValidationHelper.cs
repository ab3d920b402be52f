/*
 * Accepts text made only of digits, dots and minus signs, in any order or count, so "1-.-2"
 * passes.
 */
namespace Prisarex.AstronomyV2.UI.Helpers
{
    using System.Text.RegularExpressions;

    public class ValidationHelper
    {
        public static bool NumericOnlyCheck(string text)
        {
            Regex regex = new Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }
    }
}
