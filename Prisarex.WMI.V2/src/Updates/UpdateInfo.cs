using Prisarex.Models.V2.Updates;
using Prisarex.WMI.Framework.V2;
using System;
using System.Management;

namespace Prisarex.WMI.V2.Updates
{
    /// <summary>
    /// This class provides helper operations for the installed updates information.
    /// </summary>
    public static class UpdateInfoOperation
    {
        /// <summary>
        /// Method to convert a string hex value into a DateTime value.
        /// </summary>
        /// <param name="fileTime">The string hex value representation of the DateTime value.</param>
        /// <returns>The DateTime value.</returns>
        public static DateTime ConvertFileTimeToDateTime(string fileTime)
        {
            // The string is parsed as hexadecimal, so "1" maps to one 100-nanosecond tick after
            // 1601-01-01 UTC; a non-hex string throws FormatException and a value beyond the
            // file-time range throws ArgumentOutOfRangeException.
            return DateTime.FromFileTimeUtc(long.Parse(fileTime, System.Globalization.NumberStyles.AllowHexSpecifier));
        }
    }


    /// <summary>
    /// This class is used to retrieve information concerning the installed updates.
    /// </summary>
    public sealed class UpdateInfoProvider : WmiPullModelBase<IUpdateInfo, UpdateInfo>, IUpdateInfoProvider
    {
        // Definitions needed for the concrete operations :
        // WmiClass
        // WmiQueryBuilder and the matching properties

        /// <summary>
        /// This constructor creates the parent class and all that is needed to setup the proper WMI queries.
        /// </summary>
        /// <param name="ms">The ManagementScope instance we are using.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public UpdateInfoProvider(ManagementScope ms) : base(ms, true)
        {
            // WmiClass must be assigned before the builder is created, because the builder takes
            // the class name at construction.
            WmiClass = "Win32_QuickFixEngineering";
            // The second argument maps a model property to a WMI property whose name differs in
            // case, as with HotFixID.
            QueryBuilder = new WmiQueryBuilder<IUpdateInfo>(WmiClass)
                .AddProperty(a => a.HotFixId, "HotFixID")
                .AddProperty(a => a.ServicePackInEffect)
                .AddProperty(a => a.InstalledOn)
                .AddProperty(a => a.Description)
                .AddProperty(a => a.Caption)
                .AddProperty(a => a.InstalledBy);
            // Update runs last so the query is built from a fully configured builder; results are
            // loaded during construction.
            Update();
        }
    }
}
