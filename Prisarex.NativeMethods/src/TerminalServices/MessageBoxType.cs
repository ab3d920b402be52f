namespace Prisarex.NativeMethods.TerminalServices
{
    /// <summary>
    /// Values are distinct button sets, not bit flags, so they must not be combined with each
    /// other. Help is the one value meant to be added to a set.
    /// </summary>
    public enum MessageBoxType : long
    {
        AbortRetryIgnore = 0x00000002L,
        CancelTryContinue = 0x00000006L,
        Help = 0x00004000L,
        Ok = 0x00000000L,
        OkCancel = 0x00000001L,
        RetryCancel = 0x00000005L,
        YesNo = 0x00000004L,
        YesNoCancel = 0x00000003L
    }
}
