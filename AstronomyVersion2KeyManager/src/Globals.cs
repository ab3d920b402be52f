/*
 * Holds the constants Manager uses to create serials (the key pair) and to validate them (the
 * developer name and key).
 */
namespace AstronomyVersion2KeyManager
{
    internal static class Globals
    {
        internal const string DeveloperName = "Northwind Software Ltd";
        internal const string DeveloperKey = "YOUR_DEVELOPER_KEY";

        internal const string PublicKey = "YOUR_PUBLIC_KEY";
        internal const string PrivateKey = "YOUR_PRIVATE_KEY";
    }
}
