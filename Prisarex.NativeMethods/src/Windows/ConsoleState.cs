using System;

namespace Prisarex.NativeMethods.Windows
{
    /// <summary>
    /// Gets and sets process windows state
    /// </summary>
    [Flags]
    public enum ConsoleState : uint
    {
        /// <summary>
        /// Required to duplicate an access token.
        /// </summary>
        TOKEN_DUPLICATE = 0x0002,

        /// <summary>
        /// Specifies maximum access which the caller can request, as determined by the DACL of the process contained in the PSP
        /// </summary>
        MAXIMUM_ALLOWED = 0x02000000,

        /// <summary>
        /// The new process has a new console, instead of inheriting its parent's console.
        /// </summary>
        CREATE_NEW_CONSOLE = 0x00000010,

        /// <summary>
        /// [Windows XP/2000: This constant is not supported.] The process is a console application that is being run without a console window. Therefore, the console handle for the application is not set.
        /// </summary>
        CREATE_N0_CONSOLE = 0x08000000,
    }
}
