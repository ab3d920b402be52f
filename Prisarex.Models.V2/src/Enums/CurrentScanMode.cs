/*
 * Enumerates display scan modes numbered 1 to 4, each with a Display description for showing to
 * users; no member is 0, so default(CurrentScanMode) matches no named mode.
 */
using System.ComponentModel.DataAnnotations;

namespace Prisarex.Models.V2.Enums
{
    /// <summary>
    /// Defines the current scan mode.
    /// </summary>
    public enum CurrentScanMode
    {
        [Display(Description = "Other")]
        Other = 1,

        [Display(Description = "Unknown")]
        Unknown = 2,

        [Display(Description = "Interlaced")]
        Interlaced = 3,

        [Display(Description = "Non-Interlaced")]
        Noninterlaced = 4
    }
}
