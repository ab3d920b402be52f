using System.Globalization;
using Prisarex.Models.V2.Processes;
using Prisarex.WMI.Framework.V2;
using System.Management;

namespace Prisarex.WMI.V2.Processes
{
    /// <summary>
    /// This class is used to retrieve some information concerning the Process Data.
    /// </summary>
    public sealed class ProcessDataInfoProvider : WmiPullModelBase<IProcessDataInfo, ProcessDataInfo>, IProcessDataInfoProvider
    {
        // Definitions needed for the concrete operations :
        // WmiClass
        // WmiQueryBuilder and the matching properties

        /// <summary>
        /// This constructor creates the parent class and all that is needed to setup the proper WMI queries.
        /// </summary>
        /// <param name="ms">The ManagementScope instance we are using.</param>
        /// <param name="config">The configuration details for this provider object.</param>
        /// <param name="id">The process id associated with this provider object.</param>
        public ProcessDataInfoProvider(ManagementScope ms, IProcessDataConfig config, int id = -1) : base(ms, true)
        {
            WmiClass = "Win32_Process";
            // Invariant culture keeps the id free of culture-specific formatting, so it matches
            // the literal "-1" below and forms a valid numeric clause.
            Id = id.ToString(CultureInfo.InvariantCulture);
            QueryBuilder = new WmiQueryBuilder<IProcessDataInfo>(WmiClass)
                .AddProperty(a => a.CommandLine)
                .AddProperty(a => a.Description)
                .AddProperty(a => a.ExecutablePath)
                .AddProperty(a => a.Handle)
                .AddProperty(a => a.KernelModeTime)
                .AddProperty(a => a.MaximumWorkingSetSize)
                .AddProperty(a => a.MinimumWorkingSetSize)
                .AddProperty(a => a.Name)
                .AddProperty(a => a.OtherOperationCount)
                .AddProperty(a => a.OtherTransferCount)
                .AddProperty(a => a.PageFaults)
                .AddProperty(a => a.ParentProcessId)
                .AddProperty(a => a.ProcessId)
                .AddProperty(a => a.QuotaNonPagedPoolUsage)
                .AddProperty(a => a.QuotaPeakNonPagedPoolUsage)
                .AddProperty(a => a.QuotaPagedPoolUsage)
                .AddProperty(a => a.QuotaPeakPagedPoolUsage)
                .AddProperty(a => a.ReadOperationCount)
                .AddProperty(a => a.ReadTransferCount)
                .AddProperty(a => a.UserModeTime)
                .AddProperty(a => a.WriteOperationCount)
                .AddProperty(a => a.WriteTransferCount);
            // The default -1 means no process filter and returns all processes.
            if (!Id.Equals("-1"))
            {
                // Inserted unquoted, which is valid only because Id comes from an int.
                QueryBuilder.AddClause("ProcessId=" + Id);
            }
            // Unlike the other providers, loading here is shaped by the supplied configuration.
            Update(config);
        }
    }
}
