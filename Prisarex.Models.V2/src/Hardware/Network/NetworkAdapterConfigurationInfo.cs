/*
 * Data-contract model of one network adapter's IP configuration: DHCP lease and server, DNS names
 * and search orders, WINS and NetBIOS settings, addresses, subnets, gateways and interface
 * indexes. Multi-valued settings are string arrays that stay null until assigned. The two lease
 * times read as DateTime.MinValue when they are never set.
 */
using System;
using System.Runtime.Serialization;
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Network
{
    [DataContract]
    public class NetworkAdapterConfigurationInfo : INetworkAdapterConfigurationInfo
    {
        public NetworkAdapterConfigurationInfo()
        {
            // This default applies only to objects made with new. DataContractSerializer builds
            // instances without running constructors, so a payload that lacks this member leaves
            // the enum's zero value.
            TcpipNetbiosOptions = NetbiosOptions.DisableNetbios; // default option
        }

        [DataMember]
        public bool DhcpEnabled { get; set; }

        [DataMember]
        public DateTime DhcpLeaseExpires { get; set; }

        [DataMember]
        public DateTime DhcpLeaseObtained { get; set; }

        [DataMember]
        public string DhcpServer { get; set; }

        [DataMember]
        public string DnsDomain { get; set; }

        [DataMember]
        public string[] DnsDomainSuffixSearchOrder { get; set; }

        [DataMember]
        public bool DnsEnabledForWinsResolution { get; set; }

        [DataMember]
        public string DnsHostName { get; set; }

        [DataMember]
        public string[] DnsServerSearchOrder { get; set; }

        [DataMember]
        public string[] DefaultIpGateway { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool DomainDnsRegistrationEnabled { get; set; }

        [DataMember]
        public bool FullDnsRegistrationEnabled { get; set; }

        /// <summary>
        /// Set independently of IpSubnet, so nothing here keeps the two arrays the same length.
        /// </summary>
        [DataMember]
        public string[] IpAddress { get; set; }

        [DataMember]
        public int IpConnectionMetric { get; set; }

        [DataMember]
        public bool IpEnabled { get; set; }

        [DataMember]
        public bool IpFilterSecurityEnabled { get; set; }

        [DataMember]
        public string[] IpSubnet { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public int InterfaceIndex { get; set; }

        [DataMember]
        public string MacAddress { get; set; }

        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public string SettingId { get; set; }

        [DataMember]
        public NetbiosOptions TcpipNetbiosOptions { get; set; }

        [DataMember]
        public bool WinsEnableLmHostsLookup { get; set; }
    }
}
