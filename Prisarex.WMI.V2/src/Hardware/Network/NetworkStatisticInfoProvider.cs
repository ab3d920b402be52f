/*
 * Reads raw counters from Win32_PerfRawData_Tcpip_NetworkInterface: bytes and packets sent and
 * received, discards, errors and unknown packets. It also reads the interface Name and
 * Timestamp_Sys100NS. In the raw performance classes the per-second properties hold counter
 * values, not rates. Dividing the change between two samples by the timestamp change, in
 * 100-nanosecond units, gives a rate. For example, 5,000,000 more bytes over 10,000,000 ticks is
 * 5,000,000 bytes per second.
 */
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Hardware.Network;
using Prisarex.WMI.Framework.V2;
using System;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Network
{
    /// <summary>A network statistic information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Network.INetworkStatisticInfo,Prisarex.Models.V2.Hardware.Network.NetworkStatisticInfo}"/>
    public sealed class NetworkStatisticInfoProvider : WmiPullModelBase<INetworkStatisticInfo, NetworkStatisticInfo>, INetworkStatisticInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the NetworkStatisticInfoProvider class.</summary>
        public NetworkStatisticInfoProvider(ManagementScope ms, string deviceName = "")
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_PerfRawData_Tcpip_NetworkInterface";

            //Id to filter by
            Id = deviceName;

            //Build default query
            QueryBuilder = new WmiQueryBuilder<INetworkStatisticInfo>(WmiClass)
                .AddProperty(a => a.BytesReceivedPerSec, "BytesReceivedPerSec")
                .AddProperty(a => a.BytesSentPerSec, "BytesSentPerSec")
                .AddProperty(a => a.BytesTotalPerSec, "BytesTotalPerSec")
                .AddProperty(a => a.Name, "Name")
                .AddProperty(a => a.PacketsOutboundDiscarded, "PacketsOutboundDiscarded")
                .AddProperty(a => a.PacketsOutboundErrors, "PacketsOutboundErrors")
                .AddProperty(a => a.PacketsPerSec, "PacketsPerSec")
                .AddProperty(a => a.PacketsReceivedDiscarded, "PacketsReceivedDiscarded")
                .AddProperty(a => a.PacketsReceivedErrors, "PacketsReceivedErrors")
                .AddProperty(a => a.PacketsReceivedNonUnicastPerSec, "PacketsReceivedNonUnicastPerSec")
                .AddProperty(a => a.PacketsReceivedPerSec, "PacketsReceivedPerSec")
                .AddProperty(a => a.PacketsReceivedUnicastPerSec, "PacketsReceivedUnicastPerSec")
                .AddProperty(a => a.PacketsReceivedUnknown, "PacketsReceivedUnknown")
                .AddProperty(a => a.PacketsSentNonUnicastPerSec, "PacketsSentNonUnicastPerSec")
                .AddProperty(a => a.PacketsSentPerSec, "PacketsSentPerSec")
                .AddProperty(a => a.PacketsSentUnicastPerSec, "PacketsSentUnicastPerSec")
                .AddProperty(a => a.TimestampSys100Ns, "Timestamp_Sys100NS");

            // Null or empty leaves every interface in the query. Any other string, including
            // whitespace, becomes an exact Name match.
            if (!string.IsNullOrEmpty(Id))
            {
                // Backslashes are doubled before quotes are escaped, so each added escape is not
                // doubled again. For example, a\b' becomes Name='a\\b\''.
                QueryBuilder.AddClause("Name" + "='" + Id.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            }

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion
    }
}
