using System;
using System.Text;

namespace Prisarex.Weather.Helpers
{
    public static class SecurityHelper
    {
        /// <summary>
        /// Encode plain text to base64 encoded data.
        /// </summary>
        /// <param name="plainText">The plain text.</param>
        /// <returns>The encoded data.</returns>
        public static string Base64Encode(string plainText)
        {

            // Throws on null input; an empty string yields an empty Base64 string.
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Decode base64 encoded data to plain text.
        /// </summary>
        /// <param name="base64EncodedData">The encoded data.</param>
        /// <returns>The decoded text.</returns>
        public static string Base64Decode(string base64EncodedData)
        {
            // Throws FormatException when the input is not valid Base64. Bytes that are not valid
            // UTF-8 decode to replacement characters rather than failing.
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(base64EncodedBytes);
        }
    }
}
