using Prisarex.Models.V2.SystemInformation;
using Prisarex.WMI.Framework.V2;
using System.Management;

namespace Prisarex.WMI.V2.SystemInformation
{
    /// <summary>
    /// This class is used to retrieve information concerning the computer system.
    /// </summary>
    public sealed class SystemInfoProvider : WmiPullModelBase<ISystemInfo, SystemInfo>, ISystemInfoProvider
    {
        // Definitions needed for the concrete operations :
        // WmiClass
        // WmiQueryBuilder and the matching properties

        /// <summary>
        /// This constructor creates the parent class and all that is needed to setup the proper WMI queries.
        /// </summary>
        /// <param name="ms">The ManagementScope instance we are using.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public SystemInfoProvider(ManagementScope ms) : base(ms, true)
        {
            // WmiClass is set first because the builder captures the class name when constructed.
            WmiClass = "Win32_ComputerSystem";
            QueryBuilder = new WmiQueryBuilder<ISystemInfo>(WmiClass)
                .AddProperty(a => a.DnsHostName, "DNSHostName")
                .AddProperty(a => a.Domain)
                .AddProperty(a => a.DomainRole)
                .AddProperty(a => a.Manufacturer)
                .AddProperty(a => a.Model)
                .AddProperty(a => a.SystemType);
            // Results are loaded here, once the query is fully defined.
            Update();
        }
    }
}
