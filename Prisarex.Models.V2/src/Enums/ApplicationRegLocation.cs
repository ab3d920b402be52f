namespace Prisarex.Models.V2.Enums
{
    /// <summary>
    /// x86 is 0 and therefore the default. Reordering the members changes the stored numeric
    /// values.
    /// </summary>
    public enum ApplicationRegLocation
    {
        /// <summary>
        /// Indicates an x86 application issued by a 32bit windows installer in
        /// a Wow6432Node registry node or key
        /// </summary>
        x86,

        /// <summary>
        /// Indiciates an x64 application issued by a 64bit windows installer in
        /// a Uninstall registry node or key
        /// </summary>
        x64,

        /// <summary>
        /// Indicates a user level installation, regardless of bitness.
        /// </summary>
        CurrentUser
    }
}
