using System;
using System.Security.Cryptography;
using System.Text;

namespace Prisarex.AstronomyV2.UI.Helpers
{
    /// <summary>
    /// Both methods derive the key from the passphrase in the same way, so text encrypted here
    /// decrypts only with the identical passphrase string.
    /// </summary>
    public static class EncryptionHelper
    {
        public static string EncryptString(string message, string passphrase)
        {
            byte[] results;
            var utf8 = new UTF8Encoding();

            // Step 1. We hash the passphrase using MD5
            // We use the MD5 hash generator as the result is a 128 bit byte array
            // which is a valid length for the TripleDES encoder we use below

            var hashProvider = new MD5CryptoServiceProvider();
            // The MD5 digest is always 16 bytes whatever the passphrase length, which gives a
            // two-key TripleDES key.
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(passphrase));

            // Step 2. Create a new TripleDESCryptoServiceProvider object
            var tdesAlgorithm = new TripleDESCryptoServiceProvider
            {
                Key = tdesKey,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            // Step 3. Convert the input string to a byte[]
            byte[] dataToEncrypt = utf8.GetBytes(message);

            // Step 4. Encrypt the data
            try
            {
                ICryptoTransform encryptor = tdesAlgorithm.CreateEncryptor();
                // PKCS7 always adds 1 to 8 bytes of padding, so 5 input bytes give 8 output bytes
                // and 8 give 16. Base64 then turns 16 bytes into 24 characters.
                results = encryptor.TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
            }
            finally
            {
                // Clear the TripleDes and Hashprovider services of any sensitive information
                tdesAlgorithm.Clear();
                hashProvider.Clear();
            }

            // Step 5. Return the encrypted string as a base64 encoded string
            return Convert.ToBase64String(results);
        }

        /// <summary>
        /// Expects the Base64 text that EncryptString produced. Input that is not Base64 throws
        /// FormatException. A wrong passphrase typically fails the padding check with a
        /// CryptographicException.
        /// </summary>
        public static string DecryptString(string message, string passphrase)
        {
            byte[] results;
            var utf8 = new UTF8Encoding();

            // Step 1. We hash the passphrase using MD5
            // We use the MD5 hash generator as the result is a 128 bit byte array
            // which is a valid length for the TripleDES encoder we use below

            var hashProvider = new MD5CryptoServiceProvider();
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(passphrase));

            // Step 2. Create a new TripleDESCryptoServiceProvider object
            var tdesAlgorithm = new TripleDESCryptoServiceProvider
            {
                Key = tdesKey,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            // Step 3. Convert the base64 input string to a byte[]
            byte[] dataToDecrypt = Convert.FromBase64String(message);

            // Step 4. Decrypt the data
            try
            {
                ICryptoTransform decryptor = tdesAlgorithm.CreateDecryptor();
                results = decryptor.TransformFinalBlock(dataToDecrypt, 0, dataToDecrypt.Length);
            }
            finally
            {
                // Clear the TripleDes and Hashprovider services of any sensitive information
                tdesAlgorithm.Clear();
                hashProvider.Clear();
            }

            // Step 5. Return the decrypted string in UTF8 format
            return utf8.GetString(results);
        }
    }

}
