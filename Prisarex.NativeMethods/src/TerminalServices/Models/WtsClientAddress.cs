using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.TerminalServices.Models
{
    /// <summary>
    /// Address is marshalled as exactly 20 bytes. How many of them are used depends on
    /// AddressFamily.
    /// </summary>
    public struct WtsClientAddress
    {
        public uint AddressFamily; // AF_INET, AF_INET6, AF_IPX, AF_NETBIOS, AF_UNSPEC
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] Address; // Client network address
    }
}
