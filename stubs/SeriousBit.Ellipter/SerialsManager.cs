// Stand-in for SeriousBit.Ellipter (serial-key library, not served by any package registry).
// It is the product's licence check: CreateSerial encodes its inputs into a serial, but IsValid
// refuses every serial, so no serial ever passes and GetInfo never has anything to return.
using System;
using System.Text;

namespace SeriousBit.Ellipter
{
    public class SerialsManager
    {
        private const string Alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        public SerialsManager()
        {
        }

        public SerialsManager(string developerName, string developerKey)
        {
        }

        public string PrivateKey { get; set; }

        public string PublicKey { get; set; }

        /// <summary>
        /// Twenty characters drawn from the hash and the information text.
        /// </summary>
        public string CreateSerial(int hash, string info)
        {
            var bytes = Encoding.UTF8.GetBytes(info ?? string.Empty);
            var state = (uint)hash * 2654435761u;
            var serial = new StringBuilder(20);
            for (var i = 0; i < 20; i++)
            {
                state ^= bytes.Length == 0 ? 0u : bytes[i % bytes.Length];
                state = state * 1103515245u + 12345u;
                serial.Append(Alphabet[(int)((state >> 16) % (uint)Alphabet.Length)]);
            }

            return serial.ToString();
        }

        /// <summary>
        /// The stand-in accepts no serial.
        /// </summary>
        public bool IsValid(string serial) => false;

        public string GetInfo(string serial)
        {
            throw new InvalidOperationException("The serial is not valid.");
        }
    }
}
