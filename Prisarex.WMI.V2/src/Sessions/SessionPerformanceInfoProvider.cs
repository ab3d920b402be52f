using System;
using Prisarex.Models.V2.Sessions;
using Prisarex.WMI.Framework.V2;
using System.Management;

namespace Prisarex.WMI.V2.Sessions
{
    /// <summary>
    /// This class is used to retrieve performance information concerning the terminal services sessions.
    /// </summary>
    public sealed class SessionPerformanceInfoProvider : WmiPullModelBase<ISessionPerformanceInfo, SessionPerformanceInfo>, ISessionPerformanceInfoProvider
    {
        // Definitions needed for the concrete operations :
        // WmiClass
        // WmiQueryBuilder and the matching properties

        /// <summary>
        /// Constructor builds the object by defining the object values and mapping the names of the WMI query to the class properties.
        /// </summary>
        /// <param name="ms">The ManagementScope value to be used.</param>
        /// <param name="name">Optional argument to provide specific session information.</param>
        public SessionPerformanceInfoProvider(ManagementScope ms, string name = "") : base(ms, true)
        {
            // These are raw counter values, so rate and percentage properties need two samples and
            // the Timestamp_Sys100NS value to become meaningful figures.
            WmiClass = "Win32_PerfRawData_TermService_TerminalServicesSession";
            // An empty or default name leaves the query unfiltered and returns every session
            // instance.
            Id = name;
            QueryBuilder = new WmiQueryBuilder<ISessionPerformanceInfo>(WmiClass)
                .AddProperty(a => a.HandleCount)
                .AddProperty(a => a.Name)
                .AddProperty(a => a.PageFaultsPerSec)
                .AddProperty(a => a.PageFileBytes)
                .AddProperty(a => a.PageFileBytesPeak)
                .AddProperty(a => a.PercentPrivilegedTime)
                .AddProperty(a => a.PercentProcessorTime)
                .AddProperty(a => a.PercentUserTime)
                .AddProperty(a => a.PoolNonpagedBytes)
                .AddProperty(a => a.PoolPagedBytes)
                .AddProperty(a => a.PrivateBytes)
                .AddProperty(a => a.ThreadCount)
                .AddProperty(a => a.VirtualBytes)
                .AddProperty(a => a.VirtualBytesPeak)
                .AddProperty(a => a.WorkingSet)
                .AddProperty(a => a.WorkingSetPeak)
                .AddProperty(a => a.TimestampSys100Ns, "Timestamp_Sys100NS");
            // Null and empty both mean no filter.
            if (!string.IsNullOrEmpty(Id))
            {
                // Backslashes are doubled before quotes are escaped; the reverse order would
                // double the backslash added in front of each quote.
                QueryBuilder.AddClause("Name='" + Id.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            }
            Update();
        }
    }
}
