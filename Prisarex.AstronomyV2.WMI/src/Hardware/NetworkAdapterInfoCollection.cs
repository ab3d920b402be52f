/*
 * Queries Win32_NetworkAdapter either for one interface or for all adapters that have both a type
 * and a connection ID, choosing columns by OS version. The stored Version is passed to
 * HardwareOperation.GetNetworkInfo on each Refresh, which replaces Data with the returned list.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class NetworkAdapterInfoCollection : WmiModelBase<NetworkAdapterInfo, object>
    {
        private double Version { get; set; }

        public NetworkAdapterInfoCollection(ManagementScope ms, double version, int index = -1)
        {
            WmiClass = "Win32_NetworkAdapter";
            Config = null;
            Version = version;
            Data = new List<NetworkAdapterInfo>();
            Query = "SELECT Index, InterfaceIndex, Availability, MACAddress, Name, NetConnectionID, NetConnectionStatus, NetEnabled, PhysicalAdapter, Speed, Status FROM " + WmiClass;
            // Versions below 6.0 use a column list without NetEnabled and PhysicalAdapter; for
            // example, 5.2 takes this branch while 6.1 keeps the full list.
            if (version < 6.0)
                Query = "SELECT Index, InterfaceIndex, Availability, MACAddress, Name, NetConnectionID, NetConnectionStatus, Speed, Status FROM " + WmiClass;
            if (index != -1)
                Query += " WHERE InterfaceIndex=" + index;
            else
                Query += " WHERE (AdapterTypeID IS NOT NULL) AND (NetConnectionID IS NOT NULL)";
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            List<NetworkAdapterInfo> nil = HardwareOperation.GetNetworkInfo(Searcher, Version);
            Data = nil;
        }
    }
}
