using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Hardware.Disk;
using Prisarex.WMI.Framework.V2;
using System;
using System.Globalization;
using System.Linq;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Disk
{
    /// <summary>A disk drive information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Disk.IDiskDriveInfo,Prisarex.Models.V2.Hardware.Disk.DiskDriveInfo}"/>
    public sealed class DiskDriveInfoProvider : WmiPullModelBase<IDiskDriveInfo, DiskDriveInfo>, IDiskDriveInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the DiskDriveInfoProvider class.</summary>
        /// <param name="ms">  The management scope.</param>
        /// <param name="version">The OS version.</param>
        /// <param name="id">  The identifier.</param>
        public DiskDriveInfoProvider(ManagementScope ms, double version = 6.1, int id = -1)
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_DiskDrive";

            //Id to filter by
            Id = id.ToString(CultureInfo.InvariantCulture);

            //Build default query
            QueryBuilder = new WmiQueryBuilder<IDiskDriveInfo>(WmiClass)
                .AddProperty(a => a.Index, "Index")
                .AddProperty(a => a.Availability, "Availability")
                .AddProperty(a => a.DeviceId, "DeviceID")
                .AddProperty(a => a.Size, "Size")
                .AddProperty(a => a.Model, "Model")
                .AddProperty(a => a.FirmwareRevision, "FirmwareRevision")
                .AddProperty(a => a.InterfaceType, "InterfaceType")
                .AddProperty(a => a.MediaType, "MediaType");

            // SerialNumber exists from OS version 6 on; before that it is not selected.
            if (version >= 6.0)//>= Vista
            {
                QueryBuilder
                    .AddProperty(a => a.SerialNumber, "SerialNumber");
            }

            // With the default -1 there is no clause and every disk drive is returned.
            if (!Id.Equals("-1"))
            {
                // Filters on the Win32_DiskDrive Index, the same number that DiskIndex holds on
                // partitions.
                QueryBuilder.AddClause("Index=" + Id);
            }

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion
    }
}
