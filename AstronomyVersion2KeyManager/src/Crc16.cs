using System.Text;

namespace AstronomyVersion2KeyManager
{
    /// <summary>
    /// CRC-16 (the ARC variant: polynomial 0x8005, reflected, initial value 0) over the UTF-8
    /// bytes of a text.
    /// </summary>
    internal static class Crc16
    {
        private const ushort Polynomial = 0xA001;

        internal static ushort Calculate(string text)
        {
            ushort crc = 0;
            foreach (var b in Encoding.UTF8.GetBytes(text ?? string.Empty))
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0
                        ? (ushort)((crc >> 1) ^ Polynomial)
                        : (ushort)(crc >> 1);
                }
            }

            return crc;
        }
    }
}
