namespace Prisarex.NativeMethods.TerminalServices
{
    /// <summary>
    /// Unknown is uint.MaxValue, which keeps it apart from the 0 and 1 lock states.
    /// </summary>
    public enum WtsSessionStateType : uint
    {
        Unknown = uint.MaxValue,
        Locked = 0,
        Unlocked = 1
    }
}
