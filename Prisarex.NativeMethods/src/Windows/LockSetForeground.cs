namespace Prisarex.NativeMethods.Windows
{
    /// <summary>
    /// The uLockCode values of LockSetForegroundWindow.
    /// </summary>
    public enum LockSetForeground : uint
    {
        LSFW_LOCK = 1,
        LSFW_UNLOCK = 2
    }
}
