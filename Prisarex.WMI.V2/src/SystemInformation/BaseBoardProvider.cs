using Prisarex.Models.V2.SystemInformation;
using Prisarex.WMI.Framework.V2;
using System.Management;

namespace Prisarex.WMI.V2.SystemInformation
{
    /// <summary>
    /// This class is used to retrieve information concerning the base board.
    /// </summary>
    public sealed class BaseBoardProvider : WmiPullModelBase<IBaseBoardInfo, BaseBoardInfo>, IBaseBoardProvider
    {
        // Definitions needed for the concrete operations :
        // WmiClass
        // WmiQueryBuilder and the matching properties

        /// <summary>
        /// This constructor creates the parent class and all that is needed to setup the proper WMI queries.
        /// </summary>
        /// <param name="ms">The ManagementScope instance we are using.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public BaseBoardProvider(ManagementScope ms) : base(ms, true)
        {
            // WmiClass is set before the builder, which reads it when constructed.
            WmiClass = "Win32_BaseBoard";
            QueryBuilder = new WmiQueryBuilder<IBaseBoardInfo>(WmiClass)
                .AddProperty(a => a.Manufacturer)
                .AddProperty(a => a.Product)
                .AddProperty(a => a.SerialNumber)
                .AddProperty(a => a.Version);
            // Loading happens inside the constructor, so a failing remote query surfaces when the
            // provider is created.
            Update();
        }
    }
}
