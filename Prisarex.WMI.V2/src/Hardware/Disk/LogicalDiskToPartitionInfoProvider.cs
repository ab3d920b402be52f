using Prisarex.Models.V2.Hardware.Disk;
using Prisarex.WMI.Framework.V2;
using System.Linq;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Disk
{
    /// <summary>A logical disk to partition information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Disk.ILogicalDiskToPartitionInfo,Prisarex.Models.V2.Hardware.Disk.LogicalDiskToPartitionInfo}"/>
    public sealed class LogicalDiskToPartitionInfoProvider : WmiPullModelBase<ILogicalDiskToPartitionInfo, LogicalDiskToPartitionInfo>, ILogicalDiskToPartitionInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the LogicalDiskToPartitionInfoProvider class.</summary>
        public LogicalDiskToPartitionInfoProvider(ManagementScope ms)
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_LogicalDiskToPartition";

            //Override query; ClassName not create more sense in that case
            Query = "SELECT" + " Antecedent, Dependent" + " FROM " + WmiClass;

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion

        #region Public Methods

        /// <summary>Refreshes this object.</summary>
        public override void Refresh()
        {
            // Association rows are parsed from Antecedent/Dependent in Refresh, because a plain
            // property mapping cannot turn these references into objects.
            Results = HardwareOperation.GetLogicalDiskToPartition(Searcher).ToArray();
        }

        #endregion
    }
}
