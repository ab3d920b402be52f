/*
 * Holds one record per installed hotfix, kept as strings, plus a collection that builds a WMI
 * query for those records and reloads them on demand.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Updates
{
    public class UpdateInfo
    {
        public string HotFixID { get; set; }
        public string ServicePackInEffect { get; set; }
        public string InstalledOn { get; set; }
        public string Description { get; set; }
        public string Caption { get; set; }
        public string InstalledBy { get; set; }
        
        public UpdateInfo()
        {
            
        }
    }

    public class UpdateInfoCollection : WmiModelBase<UpdateInfo, object>
    {
        public UpdateInfoCollection(ManagementScope ms)
        {
            WmiClass = "Win32_QuickFixEngineering";
            Config = null;
            Data = new List<UpdateInfo>();

            // The SELECT names exactly the six properties GetHotfixes reads, so none of its
            // indexer lookups ask for a property missing from the results.
            Query = @"SELECT HotFixID, ServicePackInEffect, InstalledOn, Description, Caption, InstalledBy FROM " + WmiClass;

            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));

        }

        /// <summary>
        /// Reruns the query and replaces Data with a new list, which is empty if the query fails at
        /// once.
        /// </summary>
        public override void Refresh()
        {
            Data = UpdateOperation.GetHotfixes(Searcher);
        }
    }
}
