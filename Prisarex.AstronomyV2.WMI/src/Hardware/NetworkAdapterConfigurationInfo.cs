/*
 * Holds the configuration of one network adapter: DHCP lease data, DNS settings, IP addresses,
 * subnets and gateways as string arrays, and interface identifiers. Several properties are not
 * selected by the query in NetworkAdapterConfigInfoCollection, among them IPEnabled, SettingID,
 * IPConnectionMetric and the WINS and DNS registration flags.
 */
using System;
using Prisarex.Models.V2.Enums;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class NetworkAdapterConfigurationInfo
    {
        public bool DhcpEnabled { get; set; }

        public DateTime DhcpLeaseExpires { get; set; }

        public DateTime DhcpLeaseObtained { get; set; }

        public string DhcpServer { get; set; }

        public string DnsDomain { get; set; }

        public string[] DnsDomainSuffixSearchOrder { get; set; }

        public bool DnsEnabledForWinsResolution { get; set; }

        public string DnsHostName { get; set; }

        public string[] DnsServerSearchOrder { get; set; }

        public string[] DefaultIpGateway { get; set; }

        public string Description { get; set; }

        public bool DomainDnsRegistrationEnabled { get; set; }

        public bool FullDnsRegistrationEnabled { get; set; }

        public string[] IPAddress { get; set; }

        public int IPConnectionMetric { get; set; }

        public bool IPEnabled { get; set; }

        public bool IPFilterSecurityEnabled { get; set; }

        public string[] IPSubnet { get; set; }

        public int Index { get; set; }

        public int InterfaceIndex { get; set; }

        public string MACAddress { get; set; }

        public string ServiceName { get; set; }

        public string SettingID { get; set; }

        public NetbiosOptions TcpipNetbiosOptions { get; set; }

        public bool WinsEnableLmHostsLookup { get; set; }
        
        public NetworkAdapterConfigurationInfo()
        {
            // TcpipNetbiosOptions defaults to DisableNetbios; NetworkAdapterConfigInfoCollection's
            // query does not select that column either.
            TcpipNetbiosOptions = NetbiosOptions.DisableNetbios;
        }
    }
}
