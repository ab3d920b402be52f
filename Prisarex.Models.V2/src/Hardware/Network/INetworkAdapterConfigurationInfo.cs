/*
 * Holds one network adapter's IP settings: its DHCP lease, DNS, gateways, WINS and NetBIOS
 * options. The address, subnet, gateway and DNS fields are string arrays, so one adapter can carry
 * several entries.
 */
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Hardware.Network;

public interface INetworkAdapterConfigurationInfo
{
  bool DhcpEnabled { get; set; }
  /// <summary>
  /// DateTime is not nullable, so an adapter with no lease still holds some DateTime value here.
  /// </summary>
  DateTime DhcpLeaseExpires { get; set; }
  DateTime DhcpLeaseObtained { get; set; }
  string DhcpServer { get; set; }
  string DnsDomain { get; set; }
  string[] DnsDomainSuffixSearchOrder { get; set; }
  bool DnsEnabledForWinsResolution { get; set; }
  string DnsHostName { get; set; }
  string[] DnsServerSearchOrder { get; set; }
  string[] DefaultIpGateway { get; set; }
  string Description { get; set; }
  bool DomainDnsRegistrationEnabled { get; set; }
  bool FullDnsRegistrationEnabled { get; set; }

  string[] IpAddress { get; set; }

  int IpConnectionMetric { get; set; }
  bool IpEnabled { get; set; }
  bool IpFilterSecurityEnabled { get; set; }
  string[] IpSubnet { get; set; }
  int Index { get; set; }
  int InterfaceIndex { get; set; }
  string MacAddress { get; set; }
  string ServiceName { get; set; }
  string SettingId { get; set; }
  /// <summary>
  /// An unset value of 0 reads as EnableNetbiosViaDhcp.
  /// </summary>
  NetbiosOptions TcpipNetbiosOptions { get; set; }
  bool WinsEnableLmHostsLookup { get; set; }
}
