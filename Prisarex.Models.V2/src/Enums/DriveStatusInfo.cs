namespace Prisarex.Models.V2.Enums
{
    /// <summary>
    /// Only Other is numbered explicitly, so the rest follow in order: Unknown = 2, Enabled = 3,
    /// Disabled = 4 and NotApplicable = 5. Inserting a member shifts these values.
    /// </summary>
    public enum DriveStatusInfo
    {
        /// <summary>
        /// Other
        /// </summary>
        Other = 1,

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,

        /// <summary>
        /// Enabled
        /// </summary>
        Enabled,

        /// <summary>
        /// Disabled
        /// </summary>
        Disabled,

        /// <summary>
        /// Not Applicable
        /// </summary>
        NotApplicable
    }
}
