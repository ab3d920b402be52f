namespace Prisarex.NativeMethods.Windows
{
    /// <summary>
    /// The numeric values are passed directly to the native show-window call. Value 6 has no member
    /// here, so casting 6 gives an unnamed value.
    /// </summary>
    public enum WindowState
    {
        /// <summary>
        /// Hides the window and activates another window.
        /// </summary>
        SwHide = 0,
        /// <summary>
        /// Activates and displays a window. If the window is minimized or 
        /// maximized, the system restores it to its original size and position.
        /// An application should specify this flag when displaying the window 
        /// for the first time.
        /// </summary>
        SwShowNormal = 1,
        /// <summary>
        /// Activates the window and displays it as a minimized window.
        /// </summary>
        SwShowMinimized = 2,
        /// <summary>
        /// Maximizes the specified window.
        /// </summary>
        SwShowMaximized = 3,
        /// <summary>
        /// Displays a window in its most recent size and position. This value
        /// is similar to
        /// <see cref="Prisarex.NativeMethods.Windows.WindowState.SwShowNormal"/>,
        /// except the window is not activated.
        /// </summary>
        SwShowNoActivate = 4,
        /// <summary>
        /// Activates the window and displays it in its current size and position.
        /// </summary>
        SwShow = 5,
        /// <summary>
        /// Displays the window as a minimized window. This value is similar to
        /// <see cref="Prisarex.NativeMethods.Windows.WindowState.SwShowMinimized"/>,
        /// except the window is not activated.
        /// </summary>
        SwShowMnNoActive = 7,
        /// <summary>
        /// Displays the window in its current size and position. This value is
        /// similar to
        /// <see cref="Prisarex.NativeMethods.Windows.WindowState.SwShow"/>, except
        /// the window is not activated.
        /// </summary>
        SwShowNa = 8,
        /// <summary>
        /// Activates and displays the window. If the window is minimized or 
        /// maximized, the system restores it to its original size and position.
        /// An application should specify this flag when restoring a minimized window.
        /// </summary>
        SwRestore = 9,
        /// <summary>
        /// Sets the show state based on the SW_* value specified in the 
        /// STARTUPINFO structure passed to the CreateProcess function by the
        /// program that started the application.
        /// </summary>
        SwShowDefault = 10,
        /// <summary>
        /// <b>Windows 2000/XP:</b> Minimizes a window, even if the thread
        /// that owns the window is not responding. This flag should only be
        /// used when minimizing windows from a different thread.
        /// </summary>
        SwForceMinimize = 11
    }
}
