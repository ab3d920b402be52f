using System.Collections.Generic;
using System.Management;
using Prisarex.AstronomyV2.WMI.SystemInformation;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class ComputerSystemInfoCollection : WmiModelBase<ComputerSystemInfo, object>
    {
        public ComputerSystemInfoCollection(ManagementScope ms)
        {
            WmiClass = "Win32_ComputerSystem";
            Config = null;
            Data = new List<ComputerSystemInfo>();
            // The columns GetComputerSystemInfo reads.
            Query = "SELECT DNSHostName, Domain, DomainRole, Manufacturer, Model, SystemType FROM " + WmiClass;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            // Data holds exactly one entry after each refresh.
            Data.Clear();
            Data.Add(SystemInfoOperation.GetComputerSystemInfo(Searcher));
        }
    }
}
