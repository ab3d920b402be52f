/*
 * Provider for Win32_NetworkAdapterConfiguration that maps interface index, gateway, DHCP, DNS, IP
 * address, subnet and MAC properties onto INetworkAdapterConfigurationInfo through a
 * WmiQueryBuilder. It can be limited to one interface index, and it calls the base Update once the
 * query is fully built.
 */
using System.Globalization;
using Prisarex.Models.V2.Hardware.Network;
using Prisarex.WMI.Framework.V2;

// ReSharper disable InconsistentNaming

namespace Prisarex.WMI.V2.Hardware.Network;

public sealed class NetworkAdapterConfigurationInfoProvider : WmiPullModelBase<INetworkAdapterConfigurationInfo,
    NetworkAdapterConfigurationInfo>, INetworkAdapterConfigurationInfoProvider
{
    public NetworkAdapterConfigurationInfoProvider(System.Management.ManagementScope ms, int id = -1) :
        base(ms, true)
    {
        WmiClass = "Win32_NetworkAdapterConfiguration";
        // Invariant formatting keeps the text comparable with "-1" below and usable in the WQL
        // clause, whatever minus sign the current culture uses.
        Id = id.ToString(CultureInfo.InvariantCulture);
        QueryBuilder = new WmiQueryBuilder<INetworkAdapterConfigurationInfo>(WmiClass).
            AddProperty(a => a.InterfaceIndex, "InterfaceIndex").
            AddProperty(a => a.DefaultIpGateway, "DefaultIPGateway").
            AddProperty(a => a.Description, "Description").
            AddProperty(a => a.DhcpEnabled, "DHCPEnabled").
            AddProperty(a => a.DhcpLeaseObtained, "DHCPLeaseObtained").
            AddProperty(a => a.DhcpLeaseExpires, "DHCPLeaseExpires").
            AddProperty(a => a.DhcpServer, "DHCPServer").
            AddProperty(a => a.DnsDomain, "DNSDomain").
            AddProperty(a => a.DnsHostName, "DNSHostName").
            AddProperty(a => a.DnsServerSearchOrder, "DNSServerSearchOrder").
            AddProperty(a => a.IpAddress, "IPAddress").
            AddProperty(a => a.IpSubnet, "IPSubnet").
            AddProperty(a => a.MacAddress, "MACAddress");

        // The default id of -1 adds no filter, so every adapter configuration is returned. Any
        // other value, for example 7, adds the clause InterfaceIndex=7.
        if (!Id.Equals("-1"))
        {
            QueryBuilder.AddClause("InterfaceIndex=" + Id);
        }
        
        // Called last so the query builder, including any clause added above, is complete first.
        Update(2);
    }
}
