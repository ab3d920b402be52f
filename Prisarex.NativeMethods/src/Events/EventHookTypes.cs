namespace Prisarex.NativeMethods.Events
{
    /// <summary>
    /// The idHook values of SetWindowsHookEx.
    /// </summary>
    public enum EventHookTypes
    {
        /// <summary>
        /// Low-level keyboard input events, for every thread of the desktop.
        /// </summary>
        WH_KEYBOARD_LL = 13
    }
}
