using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Prisarex.Extensions.MVVM.V2.Helpers;

/// <summary>
/// A Helper class for validation properties.
/// </summary>
public static class ValidationHelper
{
    /// <summary>
    /// Determines whether the given key code is a numeric value.
    /// </summary>
    /// <param name="keycode">The key code.</param>
    /// <param name="allowDecimals">if set to <c>true</c>, then also allow decimal input.</param>
    /// <returns><c>true</c> if [is key numeric only] [the specified keycode]; otherwise, <c>false</c>.</returns>
    public static bool IsKeyNumericOnly(int keycode, bool allowDecimals = false)
    {
        // Check whether the key code is valid
        var isValid = keycode is >= 96 and <= 105 or >= 48 and <= 57;
        // The decimal key codes are tried only when the digit check has already failed.
        if (allowDecimals && !isValid)
        {
            // Check whether the key code is a decimal key character
            isValid = new[] { 46, 110, 190 }.Contains(keycode);
        }

        // Return whether the key code is valid
        return isValid;
    }

    /// <summary>
    /// Determines whether the give Text is numeric.
    /// </summary>
    /// <param name="text">The Text to Validate.</param>
    /// <param name="allowDecimals">if set to <c>true</c>, then also allow decimals.</param>
    /// <returns><c>true</c> if this string contains only numeric values; otherwise, <c>false</c>.</returns>
    public static bool IsTextNumericOnly(string text, bool allowDecimals = false)
    {
        // Null or empty text counts as non-numeric.
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        // Only ASCII digits and, optionally, dots are accepted. Signs, commas and spaces fail, so
        // "-5" and "1,5" return false. With decimals allowed the number of dots is not limited,
        // and "." alone matches.
        var pattern = !allowDecimals ? @"^[0-9]+$" : @"^[0-9.]+$";
        var regex = new Regex(pattern, RegexOptions.Singleline);
        return regex.IsMatch(text);
    }

    /// <summary>
    /// Validates the value for a specific property using the Validator class.
    /// </summary>
    /// <param name="instance">The instance.</param>
    /// <param name="memberName">Name of the property member.</param>
    /// <param name="newValue">The new value.</param>
    /// <param name="onSuccess">The on success callback.</param>
    /// <param name="onFailure">The on failure callback.</param>
    public static bool ValidateProperty<T>(object instance, string memberName, T newValue, Action onSuccess, Action<ValidationResult> onFailure)
    {
        // Create a return value
        var isValid = false;

        var validationResults = new List<ValidationResult>();
        var context = new ValidationContext(instance)
        {
            MemberName = memberName
        };
        // Only the attributes on the named member are checked against newValue, not the current
        // property value. The instance supplies the context.
        Validator.TryValidateProperty(newValue, context, validationResults);
        // When several rules fail, only the first result reaches onFailure. The return value
        // mirrors which callback ran.
        if (!validationResults.Any())
        {
            // Define the new value as valid
            isValid = true;

            // Execute the on success callback
            onSuccess();
        }
        else
        {
            // Execute the on failure callback
            onFailure(validationResults[0]);
        }

        // Return the validation state
        return isValid;
    }
}
