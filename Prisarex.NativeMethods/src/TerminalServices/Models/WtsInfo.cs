using System.Runtime.InteropServices;

namespace Prisarex.NativeMethods.TerminalServices.Models
{
    // A structure containing information about a Terminal Services session.
    public struct WtsInfo
    {
        /// <summary>
        /// Field order and the fixed string sizes must match the native layout, or every following
        /// field will be read at the wrong offset.
        /// </summary>
        public WtsConnectionStateType State;       // connection state (see enum)
        public uint SessionId;                     // session id
        public uint IncomingBytes;
        public uint OutgoingBytes;
        public uint IncomingFrames;
        public uint OutgoingFrames;
        public uint IncomingCompressedBytes;
        public uint OutgoingCompressedBytes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = WINSTATIONNAME_LENGTH)]
        public string WinStationName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = DOMAIN_LENGTH)]
        public string Domain;
        /// <summary>
        /// The marshalled size is 21, one more than USERNAME_LENGTH, which leaves room for the
        /// terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string UserName;
        /// <summary>
        /// The time fields are 64-bit values passed through as raw longs, with no conversion to
        /// DateTime.
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long ConnectTime;
        [MarshalAs(UnmanagedType.I8)]
        public long DisconnectTime;
        [MarshalAs(UnmanagedType.I8)]
        public long LastInputTime;
        [MarshalAs(UnmanagedType.I8)]
        public long LogonTime;
        [MarshalAs(UnmanagedType.I8)]
        public long CurrentTime;

        /// <summary>
        /// Only USERNAME_LENGTH differs from its SizeConst. The other two constants equal the sizes
        /// used above.
        /// </summary>
        public const int WINSTATIONNAME_LENGTH = 32; // (endpoint);
        public const int DOMAIN_LENGTH = 17;         // NetBIOS domain
        public const int USERNAME_LENGTH = 20;       // NetBIOS user
    }
}
