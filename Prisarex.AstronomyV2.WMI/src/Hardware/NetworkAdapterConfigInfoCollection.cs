/*
 * Queries Win32_NetworkAdapterConfiguration for the addressing, DHCP and DNS settings of network
 * adapters, optionally narrowed to one interface. Refresh replaces Data with the list that
 * HardwareOperation.GetNetworkConfigInfo reads.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class NetworkAdapterConfigInfoCollection : WmiModelBase<NetworkAdapterConfigurationInfo, object>
    {
        /// <summary>
        /// An index of -1, the default, means no filter; any other value appends WHERE
        /// InterfaceIndex=&lt;index&gt;, so index 12 selects only the adapter whose InterfaceIndex
        /// is 12.
        /// </summary>
        public NetworkAdapterConfigInfoCollection(ManagementScope ms, int index = -1)
        {
            WmiClass = "Win32_NetworkAdapterConfiguration";
            Config = null;
            Data = new List<NetworkAdapterConfigurationInfo>();
            Query = "SELECT Index, InterfaceIndex, DefaultIPGateway, Description, DHCPEnabled, DHCPLeaseObtained, DHCPLeaseExpires, DHCPServer, DNSDomain, DNSDomainSuffixSearchOrder, DNSHostName, DNSServerSearchOrder, IPAddress, IPSubnet, MACAddress, ServiceName FROM " + WmiClass;
            if (index != -1)
                Query += " WHERE InterfaceIndex=" + index;
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            List<NetworkAdapterConfigurationInfo> nacp = HardwareOperation.GetNetworkConfigInfo(Searcher);
            Data = nacp;
        }
    }
}
