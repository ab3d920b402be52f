using Prisarex.Models.V2.Processes;
using Prisarex.WMI.Framework.V2;
using System.Linq;
using System.Management;

namespace Prisarex.WMI.V2.Processes
{
    /// <summary>
    /// This class is used to retrieve some information concerning the Process Module.
    /// </summary>
    public sealed class ModuleInfoProvider : WmiPullModelBase<IModuleInfo, ModuleInfo>, IModuleInfoProvider
    {
        // Definitions needed for the concrete operations :
        // WmiClass
        // WmiQueryBuilder and the matching properties

        /// <summary>
        /// This constructor creates the parent class and all that is needed to setup the proper WMI queries.
        /// </summary>
        /// <param name="ms">The ManagementScope instance we are using.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public ModuleInfoProvider(ManagementScope ms) : base(ms, true)
        {
            // This association links every process to every loaded module, so the unfiltered query
            // can return a very large set.
            WmiClass = "CIM_ProcessExecutable";
            // A raw Query is used in place of a builder because the rows are references resolved
            // by GetModuleData rather than mapped properties.
            Query = "SELECT Antecedent, Dependent, BaseAddress FROM " + WmiClass;
            Update();
        }

        /// <summary>
        /// Method to push data to the provider object.
        /// </summary>
        public override void Refresh()
        {
            // Refresh is overridden because the association rows need custom mapping instead of
            // the base property mapping.
            Results = ProcessOperation.GetModuleData(Searcher).ToArray();
        }
    }
}
