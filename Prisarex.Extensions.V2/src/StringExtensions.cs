using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.RegularExpressions;

namespace Prisarex.Extensions.V2;

/// <summary>
///     Class StringExtensions.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    ///     Removes the line breaks.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <returns>System.String.</returns>
    public static string RemoveLineBreaks(this string source)
    {
        return string.IsNullOrEmpty(source) ? "" : source.Replace("\n", "").Replace("\r", "");
    }

    /// <summary>
    ///     Removes the excess spaces.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <returns>System.String.</returns>
    public static string RemoveExcessSpaces(this string source)
    {
        // Every kept word is followed by a space, so the result always ends with one: "a  b" gives
        // "a b ".
        return source.Split(' ')
            .Where(t => t.Trim() != "")
            .Aggregate("", (current, t) => current + t + " ");
    }

    /// <summary>
    ///     Converts the directory to remote path.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="path">The path.</param>
    /// <returns>System.String.</returns>
    public static string ConvertDirectoryToRemotePath(this string name, string path)
    {
        // Builds an administrative-share path: name "srv" and path "C:\data" give \\srv\C$\data.
        return @"\\" + name + @"\" + path.Replace(":", "$");
    }

    /// <summary>
    ///     Converts the existing string to sentence case format.
    /// </summary>
    /// <remarks>source = https://stackoverflow.com/questions/40153997/c-sharp-string-extension-to-convert-to-title-case-sentence-case</remarks>
    /// <param name="value">
    ///     The string to convert to sentence case.
    /// </param>
    /// <returns>
    ///     A <see cref="string" /> representation of the converted string.
    /// </returns>
    public static string ToSentenceCase(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        // The first character and any character after a full stop plus whitespace are capitalised;
        // the text is lowercased first, using the current culture.
        var regEx = new Regex(@"(^[a-z])|\.\s+(.)", RegexOptions.ExplicitCapture);

        return regEx.Replace(value.ToLower(), s => s.Value.ToUpper());
    }

    /// <summary>
    ///     Converts the existing string to title case format.
    /// </summary>
    /// <remarks>source = https://stackoverflow.com/questions/40153997/c-sharp-string-extension-to-convert-to-title-case-sentence-case</remarks>
    /// <param name="value">
    ///     The string to convert to title case.
    /// </param>
    /// <returns>
    ///     A <see cref="string" /> representation of the converted string.
    /// </returns>
    public static string ToTitleCase(this string value)
    {
        var filteredValue = value;
        // A fixed en-US culture keeps the results the same across machines; words written entirely
        // in capitals are left unchanged by TextInfo.
        var ciUs = new CultureInfo("en-US", false);

        return ciUs.TextInfo.ToTitleCase(filteredValue);
    }

    /// <summary>
    ///     Converts a secure string into a normal string.
    /// </summary>
    /// <param name="value">
    ///     The secure string.
    /// </param>
    /// <returns>
    ///     A <see cref="string" /> representation of the securestring.
    /// </returns>
    public static string SecureStringToString(SecureString value)
    {
        // The plain text passes through unmanaged memory, which is freed in the finally block even
        // if the conversion fails.
        var valuePtr = Marshal.SecureStringToBSTR(value);

        try
        {
            return Marshal.PtrToStringBSTR(valuePtr);
        }
        finally
        {
            Marshal.FreeBSTR(valuePtr);
        }
    }
}
