/*
 * Queries Win32_OperatingSystem for free physical and free virtual memory. Refresh clears Data and
 * adds the single OperatingSystemDynamicInfo that OperatingSystemOperation.GetDynamicOsValues
 * fills from the searcher; other properties of that object keep their defaults.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.OperatingSystem
{
    public class OperatingSystemDynamicCollection : WmiModelBase<OperatingSystemDynamicInfo, object>
    {
        public OperatingSystemDynamicCollection(ManagementScope ms)
        {
            WmiClass = "Win32_OperatingSystem";
            Config = null;
            Data = new List<OperatingSystemDynamicInfo>();
            string localQuery = "SELECT FreePhysicalMemory, FreeVirtualMemory FROM " + WmiClass;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(localQuery));
        }

        public override void Refresh()
        {
            Data.Clear();
            OperatingSystemDynamicInfo osd = OperatingSystemOperation.GetDynamicOsValues(Searcher);
            Data.Add(osd);
        }
    }
}
