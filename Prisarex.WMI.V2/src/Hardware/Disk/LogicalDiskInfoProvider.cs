/*
 * Queries Win32_LogicalDisk for device ID, availability, size, status, drive type, description,
 * file system, free space, name and volume name. An optional name narrows the query to a single
 * DeviceID. The constructor ends by calling Update in pull mode.
 */
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Hardware.Disk;
using Prisarex.WMI.Framework.V2;
using System;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Disk
{
    /// <summary>A logical disk information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Disk.ILogicalDiskInfo,Prisarex.Models.V2.Hardware.Disk.LogicalDiskInfo}"/>
    public sealed class LogicalDiskInfoProvider : WmiPullModelBase<ILogicalDiskInfo, LogicalDiskInfo>, ILogicalDiskInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the LogicalDiskInfoProvider class.</summary>
        public LogicalDiskInfoProvider(ManagementScope ms, string name = "")
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_LogicalDisk";

            //Id to filter by
            Id = name;

            //Build default query
            QueryBuilder = new WmiQueryBuilder<ILogicalDiskInfo>(WmiClass)
                .AddProperty(a => a.DeviceId, "DeviceID")
                .AddProperty(a => a.Availability, "Availability")
                .AddProperty(a => a.Size, "Size")
                .AddProperty(a => a.StatusInfo, "StatusInfo")
                .AddProperty(a => a.DriveType, "DriveType")
                .AddProperty(a => a.Description, "Description")
                .AddProperty(a => a.FileSystem, "FileSystem")
                .AddProperty(a => a.FreeSpace, "FreeSpace")
                .AddProperty(a => a.Name, "Name")
                .AddProperty(a => a.VolumeName, "VolumeName");

            // Both null and empty mean no filter. Whitespace is not trimmed, so " " still adds a
            // clause.
            if (!string.IsNullOrEmpty(Id))
            {
                // Backslashes are doubled before quotes are escaped, so the backslashes added for
                // quotes are not doubled again. For example, C: gives DeviceID='C:', and a\b'
                // gives DeviceID='a\\b\''.
                QueryBuilder.AddClause("DeviceID" + "='" + Id.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            }

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion
    }
}
