/*
 * Describes disk partitions through Win32_DiskPartition, selecting bootable and primary flags,
 * description, device ID, owning disk index, size, starting offset and type. The constructor sets
 * the class, stores the id as invariant text, builds the property list, optionally narrows it, and
 * then calls Update with the pull type.
 */
using Prisarex.Models.V2.Hardware.Disk;
using Prisarex.WMI.Framework.V2;
using System;
using System.Globalization;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Disk
{
    /// <summary>A disk partition information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Disk.IDiskPartitionInfo,Prisarex.Models.V2.Hardware.Disk.DiskPartitionInfo}"/>
    public sealed class DiskPartitionInfoProvider : WmiPullModelBase<IDiskPartitionInfo, DiskPartitionInfo>, IDiskPartitionInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the DiskPartitionInfoProvider class.</summary>
        public DiskPartitionInfoProvider(ManagementScope ms, int id = -1)
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_DiskPartition";

            //Id to filter by
            Id = id.ToString(CultureInfo.InvariantCulture);

            //Build default query
            QueryBuilder = new WmiQueryBuilder<IDiskPartitionInfo>(WmiClass)
                .AddProperty(a => a.Bootable, "Bootable")
                .AddProperty(a => a.Description, "Description")
                .AddProperty(a => a.DeviceId, "DeviceID")
                .AddProperty(a => a.DiskIndex, "DiskIndex")
                .AddProperty(a => a.PrimaryPartition, "PrimaryPartition")
                .AddProperty(a => a.Size, "Size")
                .AddProperty(a => a.StartingOffset, "StartingOffset")
                .AddProperty(a => a.Type, "Type");

            // Only the default -1 leaves the query unfiltered.
            if (!Id.Equals("-1"))
            {
                // The filter is on the owning disk, not on one partition, so id 0 returns every
                // partition of disk 0. The id comes from an int, so only digits and a minus sign
                // reach the clause.
                QueryBuilder.AddClause("DiskIndex=" + Id);
            }

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion
    }
}
