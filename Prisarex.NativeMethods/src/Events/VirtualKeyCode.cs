namespace Prisarex.NativeMethods.Events
{
    /// <summary>
    /// Windows virtual-key codes.
    /// </summary>
    public enum VirtualKeyCode
    {
        VK_TAB = 0x09,

        /// <summary>
        /// The ALT key.
        /// </summary>
        VK_MENU = 0x12
    }
}
