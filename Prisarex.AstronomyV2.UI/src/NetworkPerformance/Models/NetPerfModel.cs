/*
 * Holds the state of one network interface for a WPF view to bind to: identity, connection status,
 * addressing and DHCP/DNS details, and traffic and error counters. Every settable property stores
 * its value through ModelBase.SetValue, passing a property name, the backing field by reference
 * and the new value by reference. The class computes nothing itself. Raw numbers, their calculated
 * forms and their display strings are separate members assigned from outside, so keeping them
 * consistent is up to whoever fills the model. Fixed tooltip texts and a graph control reference
 * sit beside the data so a view can bind to everything from one object.
 */
using System.ComponentModel;
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.Custom.Graphs.Views;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Models
{
    /// <summary>
    /// No constructor or validation is present, so every member starts at its field initializer or
    /// the type default until a caller assigns it. Any range or unit rules for the numbers come
    /// from the code that assigns them, not from here.
    /// </summary>
    public class NetPerfModel : ModelBase
    {
        /// <summary>
        /// Starts at -1 rather than the int default of 0, so a model that has not yet been given an
        /// interface index does not look like it refers to index 0.
        /// </summary>
        private int _interfaceIndex = -1;
        /// <summary>
        /// These string fields have no initializer and stay null until set, so bindings to them
        /// show nothing at first.
        /// </summary>
        private string _description;
        private string _name;
        /// <summary>
        /// A WPF Style object, null until assigned; a view can bind to it to restyle a status
        /// element without the model knowing what the style contains.
        /// </summary>
        private System.Windows.Style _netConnectionStatusStyle;
        /// <summary>
        /// Holds the status as a plain integer; nothing here translates it into the style or
        /// tooltip fields beside it, so all three must be set separately to stay in agreement.
        /// </summary>
        private int _netConnectionStatusRaw;
        private string _netConnectionStatusTooltip;
        /// <summary>
        /// Kept as text rather than a bool, so the model stores whatever wording the caller
        /// supplies.
        /// </summary>
        private string _netEnabled;
        private long _speed;
        /// <summary>
        /// Display strings start as "0" instead of null, so a bound label shows zero before the
        /// first sample arrives; the matching numeric field also defaults to 0, so the two agree
        /// until the first update.
        /// </summary>
        private string _speedFormatted = "0";
        private string _macAddress;
        private string _ipInformation;
        /// <summary>
        /// DHCP and DNS values are all held as text, including the lease times, so no date parsing
        /// or time zone handling happens in this class.
        /// </summary>
        private string _dhcpEnabled;
        private string _dhcpServer;
        private string _dhcpLeaseObtained;
        private string _dhcpLeaseExpires;
        private string _dnsServers;
        private string _dnsHostName;
        private string _dnsDomain;
        private string _dnsSuffixSearchOrder;
        private string _primaryIp;
        private string _ipAddresses;
        private string _primaryGateway;
        /// <summary>
        /// Held as a string rather than a number, so it carries whatever text the caller formats
        /// and cannot be used for arithmetic without parsing.
        /// </summary>
        private string _ipCount;
        /// <summary>
        /// Three separate utilization members: a raw double, a percentage double and its display
        /// string. None is derived from another here, so a caller setting only one leaves the
        /// others stale.
        /// </summary>
        private double _utilization;
        private double _utilizationPercentage;
        private string _utilizationPercentageFormatted = "0";
        private string _utilizationRatio;
        private long _bytesTotalPerSec;
        /// <summary>
        /// Double companion to the long byte rate, for a value the caller derives; the long, the
        /// double and the "0"-initialized string are all stored independently.
        /// </summary>
        private double _bytesTotalPerSecCalculated;
        private string _bytesTotalPerSecFormatted = "0";
        private long _bytesReceivedPerSec;
        private string _bytesReceivedPerSecFormatted = "0";
        private long _bytesSentPerSec;
        private string _bytesSentPerSecFormatted = "0";
        private long _packetsPerSec;
        private string _packetsPerSecFormatted = "0";
        private long _packetsReceivedPerSec;
        private string _packetsReceivedPerSecFormatted = "0";
        private long _packetsSentPerSec;
        private string _packetsSentPerSecFormatted = "0";
        /// <summary>
        /// The tooltips describe these discarded, error and unknown members as packet counts, not
        /// per-second rates, even though they use the same long-plus-formatted-string layout as the
        /// rate fields.
        /// </summary>
        private long _packetsReceivedDiscarded;
        private string _packetsReceivedDiscardedFormatted = "0";
        private long _packetsReceivedErrors;
        private string _packetsReceivedErrorsFormatted = "0";
        private long _packetsReceivedNonUnicastPerSec;
        private string _packetsReceivedNonUnicastPerSecFormatted = "0";
        private long _packetsReceivedUnicastPerSec;
        private string _packetsReceivedUnicastPerSecFormatted = "0";
        private long _packetsReceivedUnknown;
        private string _packetsReceivedUnknownFormatted = "0";
        private long _packetsSentDiscarded;
        private string _packetsSentDiscardedFormatted = "0";
        private long _packetsSentErrors;
        private string _packetsSentErrorsFormatted = "0";
        private long _packetsSentNonUnicastPerSec;
        private string _packetsSentNonUnicastPerSecFormatted = "0";
        private long _packetsSentUnicastPerSec;
        private string _packetsSentUnicastPerSecFormatted = "0";
        /// <summary>
        /// Unsigned 64-bit timestamp; as a ulong it cannot hold a negative value, and it defaults
        /// to 0 until the first sample sets it.
        /// </summary>
        private ulong _timestampSys100Ns;
        private long _pingTime;
        /// <summary>
        /// Visibility is an enum whose default member is Visible, so a new model shows the DHCP
        /// lease panel until a caller sets it to Collapsed or Hidden.
        /// </summary>
        private System.Windows.Visibility _dhcpLeasePanel;
        /// <summary>
        /// A reference to a WPF control instance, not data; the model only stores it, and whatever
        /// creates the control decides its lifetime.
        /// </summary>
        private HistoricGraphControl _graph;
        /// <summary>
        /// Every setter follows the same pattern: it passes nameof of the property, the backing
        /// field and the incoming value, all by reference, to the inherited SetValue, which
        /// performs the store.
        /// </summary>
        public int InterfaceIndex { get { return _interfaceIndex; } set { SetValue<int>(nameof(InterfaceIndex), ref _interfaceIndex, ref value); } }
        public string Description { get { return _description; } set { SetValue<string>(nameof(Description), ref _description, ref value); } }
        public string Name { get { return _name; } set { SetValue<string>(nameof(Name), ref _name, ref value); } }
        /// <summary>
        /// Assigning a different Style instance replaces the reference, and SetValue receives it
        /// like any other value.
        /// </summary>
        public System.Windows.Style NetConnectionStatusStyle { get { return _netConnectionStatusStyle; } set { SetValue<System.Windows.Style>(nameof(NetConnectionStatusStyle), ref _netConnectionStatusStyle, ref value); } }
        public int NetConnectionStatusRaw { get { return _netConnectionStatusRaw; } set { SetValue<int>(nameof(NetConnectionStatusRaw), ref _netConnectionStatusRaw, ref value); } }
        public string NetConnectionStatusTooltip { get { return _netConnectionStatusTooltip; } set { SetValue<string>(nameof(NetConnectionStatusTooltip), ref _netConnectionStatusTooltip, ref value); } }

        /// <summary>
        /// The properties from here on mostly come in groups: a value, an optional Formatted string
        /// and a ToolTip, each bound separately by the view.
        /// </summary>
        public string NetEnabled { get { return _netEnabled; } set { SetValue<string>(nameof(NetEnabled), ref _netEnabled, ref value); } }
        public long Speed { get { return _speed; } set { SetValue<long>(nameof(Speed), ref _speed, ref value); } }
        public string SpeedFormatted { get { return _speedFormatted; } set { SetValue<string>(nameof(SpeedFormatted), ref _speedFormatted, ref value); } }
        public string MACAddress { get { return _macAddress; } set { SetValue<string>(nameof(MACAddress), ref _macAddress, ref value); } }
        public string IPInformation { get { return _ipInformation; } set { SetValue<string>(nameof(IPInformation), ref _ipInformation, ref value); } }
        public string DHCPEnabled { get { return _dhcpEnabled; } set { SetValue<string>(nameof(DHCPEnabled), ref _dhcpEnabled, ref value); } }
        /// <summary>
        /// Each ToolTip property has only a getter that returns fixed text, so it never goes
        /// through SetValue and a binding cannot write to it.
        /// </summary>
        public string DHCPEnabledToolTip { get { return "The current status of DHCP enrollment capabilities on this adapter."; } }
        public string DHCPServer { get { return _dhcpServer; } set { SetValue<string>(nameof(DHCPServer), ref _dhcpServer, ref value); } }
        public string DHCPServerToolTip { get { return "IP address of the dynamic host configuration protocol (DHCP) server."; } }
        public string DHCPLeaseObtained { get { return _dhcpLeaseObtained; } set { SetValue<string>(nameof(DHCPLeaseObtained), ref _dhcpLeaseObtained, ref value); } }
        public string DHCPLeaseObtainedToolTip { get { return "The timestamp representing when the DHCP lease was obtained."; } }
        public string DHCPLeaseExpires { get { return _dhcpLeaseExpires; } set { SetValue<string>(nameof(DHCPLeaseExpires), ref _dhcpLeaseExpires, ref value); } }
        public string DHCPLeaseExpiresToolTip { get { return "The timestamp representing when the DHCP lease will expire."; } }
        public string DNSServers { get { return _dnsServers; } set { SetValue<string>(nameof(DNSServers), ref _dnsServers, ref value); } }
        public string DNSServersToolTip { get { return "Available servers to process requests made to the DNS domain."; } }
        public string DNSHostName { get { return _dnsHostName; } set { SetValue<string>(nameof(DNSHostName), ref _dnsHostName, ref value); } }
        public string DNSHostNameToolTip { get { return "The DNS hostname."; } }
        public string DNSDomain { get { return _dnsDomain; } set { SetValue<string>(nameof(DNSDomain), ref _dnsDomain, ref value); } }
        public string DNSDomainToolTip { get { return "The FQDN of the DNS domain."; } }
        public string DNSSuffixSearchOrder { get { return _dnsSuffixSearchOrder; } set { SetValue<string>(nameof(DNSSuffixSearchOrder), ref _dnsSuffixSearchOrder, ref value); } }
        public string DNSSuffixSearchOrderToolTip { get { return "A list of DNS suffixes to resolve when looking up A records. This list is evaluated in order."; } }
        /// <summary>
        /// PrimaryIP and IPAddresses are independent strings; nothing here checks that the primary
        /// address appears in the IPAddresses text.
        /// </summary>
        public string PrimaryIP { get { return _primaryIp; } set { SetValue<string>(nameof(PrimaryIP), ref _primaryIp, ref value); } }
        public string IPAddresses { get { return _ipAddresses; } set { SetValue<string>(nameof(IPAddresses), ref _ipAddresses, ref value); } }
        /// <summary>
        /// The only tooltip for the address group; IPAddresses has no tooltip property of its own.
        /// </summary>
        public string PrimaryIPToolTip { get { return "IP Addresses assigned to the current interface."; } }
        public string PrimaryGateway { get { return _primaryGateway; } set { SetValue<string>(nameof(PrimaryGateway), ref _primaryGateway, ref value); } }
        public string PrimaryGatewayToolTip { get { return "The corresponding gateway to the primary interface."; } }
        public string IPCount { get { return _ipCount; } set { SetValue<string>(nameof(IPCount), ref _ipCount, ref value); } }
        public string IPCountToolTip { get { return "Total number of IP's present on the primary interface, including the primary IP and the additional IP's."; } }
        /// <summary>
        /// Doubles allow fractional values; for example, a caller might put 0.25 in Utilization and
        /// 25 in UtilizationPercentage, since no scaling between them happens in this class.
        /// </summary>
        public double Utilization { get { return _utilization; } set { SetValue<double>(nameof(Utilization), ref _utilization, ref value); } }
        public double UtilizationPercentage { get { return _utilizationPercentage; } set { SetValue<double>(nameof(UtilizationPercentage), ref _utilizationPercentage, ref value); } }
        public string UtilizationPercentageFormatted { get { return _utilizationPercentageFormatted; } set { SetValue<string>(nameof(UtilizationPercentageFormatted), ref _utilizationPercentageFormatted, ref value); } }
        public string UtilizationRatio { get { return _utilizationRatio; } set { SetValue<string>(nameof(UtilizationRatio), ref _utilizationRatio, ref value); } }
        /// <summary>
        /// The long holds the whole-number rate, while BytesTotalPerSecCalculated beside it can
        /// keep a fractional result the caller computes from it.
        /// </summary>
        public long BytesTotalPerSec { get { return _bytesTotalPerSec; } set { SetValue<long>(nameof(BytesTotalPerSec), ref _bytesTotalPerSec, ref value); } }
        public double BytesTotalPerSecCalculated { get { return _bytesTotalPerSecCalculated; } set { SetValue<double>(nameof(BytesTotalPerSecCalculated), ref _bytesTotalPerSecCalculated, ref value); } }
        /// <summary>
        /// A display string that is assigned directly, not formatted from BytesTotalPerSec, so
        /// changing the number alone leaves the text showing the old value.
        /// </summary>
        public string BytesTotalPerSecFormatted { get { return _bytesTotalPerSecFormatted; } set { SetValue<string>(nameof(BytesTotalPerSecFormatted), ref _bytesTotalPerSecFormatted, ref value); } }
        public string BytesTotalPerSecToolTip { get { return "Rate at which bytes are sent and received on the interface, including framing characters."; } }
        public long BytesReceivedPerSec { get { return _bytesReceivedPerSec; } set { SetValue<long>(nameof(BytesReceivedPerSec), ref _bytesReceivedPerSec, ref value); } }
        public string BytesReceivedPerSecFormatted { get { return _bytesReceivedPerSecFormatted; } set { SetValue<string>(nameof(BytesReceivedPerSecFormatted), ref _bytesReceivedPerSecFormatted, ref value); } }
        public string BytesReceivedPerSecToolTip { get { return "Rate at which bytes are received on the interface, including framing characters."; } }
        public long BytesSentPerSec { get { return _bytesSentPerSec; } set { SetValue<long>(nameof(BytesSentPerSec), ref _bytesSentPerSec, ref value); } }
        public string BytesSentPerSecFormatted { get { return _bytesSentPerSecFormatted; } set { SetValue<string>(nameof(BytesSentPerSecFormatted), ref _bytesSentPerSecFormatted, ref value); } }
        public string BytesSentPerSecToolTip { get { return "Rate at which bytes are sent on the interface, including framing characters."; } }
        /// <summary>
        /// Packet rates use the same long-plus-string pairing as the byte rates; PacketsPerSec is
        /// stored on its own, and nothing here checks it against the received and sent values.
        /// </summary>
        public long PacketsPerSec { get { return _packetsPerSec; } set { SetValue<long>(nameof(PacketsPerSec), ref _packetsPerSec, ref value); } }
        public string PacketsPerSecFormatted { get { return _packetsPerSecFormatted; } set { SetValue<string>(nameof(PacketsPerSecFormatted), ref _packetsPerSecFormatted, ref value); } }
        public string PacketsPerSecToolTip { get { return "Rate at which packets are sent and received on the network interface."; } }
        public long PacketsReceivedPerSec { get { return _packetsReceivedPerSec; } set { SetValue<long>(nameof(PacketsReceivedPerSec), ref _packetsReceivedPerSec, ref value); } }
        public string PacketsReceivedPerSecFormatted { get { return _packetsReceivedPerSecFormatted; } set { SetValue<string>(nameof(PacketsReceivedPerSecFormatted), ref _packetsReceivedPerSecFormatted, ref value); } }
        public string PacketsReceivedPerSecToolTip { get { return "Rate at which packets are received on the network interface."; } }
        public long PacketsSentPerSec { get { return _packetsSentPerSec; } set { SetValue<long>(nameof(PacketsSentPerSec), ref _packetsSentPerSec, ref value); } }
        public string PacketsSentPerSecFormatted { get { return _packetsSentPerSecFormatted; } set { SetValue<string>(nameof(PacketsSentPerSecFormatted), ref _packetsSentPerSecFormatted, ref value); } }
        public string PacketsSentPerSecToolTip { get { return "Rate at which packets are sent on the network interface."; } }
        /// <summary>
        /// A cumulative count per the tooltip; the type is long like the rate fields, so nothing in
        /// the type itself separates counts from rates.
        /// </summary>
        public long PacketsReceivedDiscarded { get { return _packetsReceivedDiscarded; } set { SetValue<long>(nameof(PacketsReceivedDiscarded), ref _packetsReceivedDiscarded, ref value); } }
        public string PacketsReceivedDiscardedFormatted { get { return _packetsReceivedDiscardedFormatted; } set { SetValue<string>(nameof(PacketsReceivedDiscardedFormatted), ref _packetsReceivedDiscardedFormatted, ref value); } }
        public string PacketsReceivedDiscardedToolTip { get { return "Number of inbound packets that were chosen to be discarded even though no errors had been detected to prevent delivery to a higher-layer protocol. One possible reason for discarding such a packet could be to free up buffer space."; } }
        public long PacketsReceivedErrors { get { return _packetsReceivedErrors; } set { SetValue<long>(nameof(PacketsReceivedErrors), ref _packetsReceivedErrors, ref value); } }
        public string PacketsReceivedErrorsFormatted { get { return _packetsReceivedErrorsFormatted; } set { SetValue<string>(nameof(PacketsReceivedErrorsFormatted), ref _packetsReceivedErrorsFormatted, ref value); } }
        public string PacketsReceivedErrorsToolTip { get { return "Number of inbound packets that contained errors preventing delivery to a higher-layer protocol."; } }
        public long PacketsReceivedNonUnicastPerSec { get { return _packetsReceivedNonUnicastPerSec; } set { SetValue<long>(nameof(PacketsReceivedNonUnicastPerSec), ref _packetsReceivedNonUnicastPerSec, ref value); } }
        public string PacketsReceivedNonUnicastPerSecFormatted { get { return _packetsReceivedNonUnicastPerSecFormatted; } set { SetValue<string>(nameof(PacketsReceivedNonUnicastPerSecFormatted), ref _packetsReceivedNonUnicastPerSecFormatted, ref value); } }
        public string PacketsReceivedNonUnicastPerSecToolTip { get { return "Rate at which non-unicast (that is, subnet broadcast or subnet multicast) packets are delivered to a higher-layer protocol."; } }
        public long PacketsReceivedUnicastPerSec { get { return _packetsReceivedUnicastPerSec; } set { SetValue<long>(nameof(PacketsReceivedUnicastPerSec), ref _packetsReceivedUnicastPerSec, ref value); } }
        public string PacketsReceivedUnicastPerSecFormatted { get { return _packetsReceivedUnicastPerSecFormatted; } set { SetValue<string>(nameof(PacketsReceivedUnicastPerSecFormatted), ref _packetsReceivedUnicastPerSecFormatted, ref value); } }
        public string PacketsReceivedUnicastPerSecToolTip { get { return "Rate at which (subnet) unicast packets are delivered to a higher-layer protocol."; } }
        public long PacketsReceivedUnknown { get { return _packetsReceivedUnknown; } set { SetValue<long>(nameof(PacketsReceivedUnknown), ref _packetsReceivedUnknown, ref value); } }
        public string PacketsReceivedUnknownFormatted { get { return _packetsReceivedUnknownFormatted; } set { SetValue<string>(nameof(PacketsReceivedUnknownFormatted), ref _packetsReceivedUnknownFormatted, ref value); } }
        public string PacketsReceivedUnknownToolTip { get { return "Number of packets received using the interface that were discarded because of an unknown or unsupported protocol."; } }
        /// <summary>
        /// The sent-side counters mirror the received-side ones field for field, each with its own
        /// "0"-initialized display string.
        /// </summary>
        public long PacketsSentDiscarded { get { return _packetsSentDiscarded; } set { SetValue<long>(nameof(PacketsSentDiscarded), ref _packetsSentDiscarded, ref value); } }
        public string PacketsSentDiscardedFormatted { get { return _packetsSentDiscardedFormatted; } set { SetValue<string>(nameof(PacketsSentDiscardedFormatted), ref _packetsSentDiscardedFormatted, ref value); } }
        public string PacketsSentDiscardedToolTip { get { return "Number of outbound packets that were chosen to be discarded even though no errors had been detected to prevent transmission. One possible reason for discarding such a packet could be to free up buffer space."; } }
        public long PacketsSentErrors { get { return _packetsSentErrors; } set { SetValue<long>(nameof(PacketsSentErrors), ref _packetsSentErrors, ref value); } }
        public string PacketsSentErrorsFormatted { get { return _packetsSentErrorsFormatted; } set { SetValue<string>(nameof(PacketsSentErrorsFormatted), ref _packetsSentErrorsFormatted, ref value); } }
        public string PacketsSentErrorsToolTip { get { return "Number of outbound packets that could not be transmitted because of errors."; } }
        public long PacketsSentNonUnicastPerSec { get { return _packetsSentNonUnicastPerSec; } set { SetValue<long>(nameof(PacketsSentNonUnicastPerSec), ref _packetsSentNonUnicastPerSec, ref value); } }
        public string PacketsSentNonUnicastPerSecFormatted { get { return _packetsSentNonUnicastPerSecFormatted; } set { SetValue<string>(nameof(PacketsSentNonUnicastPerSecFormatted), ref _packetsSentNonUnicastPerSecFormatted, ref value); } }
        public string PacketsSentNonUnicastPerSecToolTip { get { return "Rate at which packets are requested to be transmitted to non-unicast (that is, subnet broadcast or subnet multicast) addresses by higher-level protocols."; } }
        public long PacketsSentUnicastPerSec { get { return _packetsSentUnicastPerSec; } set { SetValue<long>(nameof(PacketsSentUnicastPerSec), ref _packetsSentUnicastPerSec, ref value); } }
        public string PacketsSentUnicastPerSecFormatted { get { return _packetsSentUnicastPerSecFormatted; } set { SetValue<string>(nameof(PacketsSentUnicastPerSecFormatted), ref _packetsSentUnicastPerSecFormatted, ref value); } }
        public string PacketsSentUnicastPerSecToolTip { get { return "Rate at which packets are requested to be transmitted to subnet-unicast addresses by higher-level protocols. The rate includes the packets that were discarded or not sent."; } }
        /// <summary>
        /// Unlike every other setter, this one passes the literal "Timestamp_Sys100NS" instead of
        /// nameof(TimestampSys100Ns), so anything SetValue does with the name is keyed to that
        /// string, and renaming the property does not change it.
        /// </summary>
        public ulong TimestampSys100Ns { get { return _timestampSys100Ns; } set { SetValue<ulong>("Timestamp_Sys100NS", ref _timestampSys100Ns, ref value); } }
        /// <summary>
        /// Stored as a long with no unit conversion here, so its unit is whatever the caller uses
        /// when it assigns the value.
        /// </summary>
        public long PingTime { get { return _pingTime; } set { SetValue<long>(nameof(PingTime), ref _pingTime, ref value); } }
        /// <summary>
        /// Setting this to Collapsed or Hidden is the only way the model hides the lease panel;
        /// nothing here ties it to DHCPEnabled.
        /// </summary>
        public System.Windows.Visibility DHCPLeasePanel { get { return _dhcpLeasePanel; } set { SetValue<System.Windows.Visibility>(nameof(DHCPLeasePanel), ref _dhcpLeasePanel, ref value); } }
        /// <summary>
        /// Goes through SetValue like the data properties, so swapping in a different control
        /// instance is handled the same way as changing a value.
        /// </summary>
        public HistoricGraphControl Graph { get { return _graph; } set { SetValue<HistoricGraphControl>(nameof(Graph), ref _graph, ref value); } }
    }
}
