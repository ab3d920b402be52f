using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    /// <summary>
    /// Contains a collection of LogicalDiskInfo objects.
    /// </summary>
    public class LogicalDiskInfoCollection: WmiModelBase<LogicalDiskInfo, object>
    {
        /// <summary>
        /// Filter in a particular partition.
        /// </summary>
        private string DeviceID { get; set; }

        /// <summary>
        /// Initializes a new instance of the LogicalDiskInfoCollection class.
        /// </summary>
        /// <param name="ms">Valid ManagementScope object.</param>
        /// <param name="name">a particular device (optional).</param>
        public LogicalDiskInfoCollection(ManagementScope ms, string name = "")
        {
            WmiClass = "Win32_LogicalDisk";
            Config = null;
            this.DeviceID = name;

            this.Data = new List<LogicalDiskInfo>();
            // The selected properties are the ones GetLogicalDisks reads. A property read there
            // but missing here throws on access and ends the list early, so the two must change
            // together.
            Query = "SELECT " +
                "DeviceID, " +
                "Availability, " +
                "Size, " +
                "StatusInfo, " +
                "DriveType, " +
                "Description, " +
                "FileSystem, " +
                "FreeSpace, " +
                "Name, " +
                "VolumeName " +
                "FROM " + WmiClass;
            // A null or empty name leaves the query unfiltered, so every logical disk is returned.
            // Otherwise it matches one DeviceID such as C:.
            if (!string.IsNullOrEmpty(name))
            {
                // Backslashes are doubled before quotes are escaped, so a quote's escape is not
                // doubled again.
                Query += " WHERE DeviceID='" + DeviceID.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }
            this.Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        /// <summary>
        /// Re-polls the class' data from the instance.
        /// This method is overridden in the individual
        /// classes, each of which corresponds to a WMI
        /// class.
        /// </summary>
        public override void Refresh()
        {
            // Each refresh replaces Data with a new list. Read errors give a shorter or empty list
            // rather than an exception.
            this.Data = HardwareOperation.GetLogicalDisks(Searcher);
        }
    }
}
