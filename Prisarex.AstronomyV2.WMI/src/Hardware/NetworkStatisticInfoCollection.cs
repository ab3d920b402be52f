/*
 * Queries Win32_PerfRawData_Tcpip_NetworkInterface for all interfaces or, when a device name is
 * given, only for the instance with that Name. Refresh replaces Data with the list
 * HardwareOperation.GetNetworkStatisticInformation reads.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class NetworkStatisticInfoCollection : WmiModelBase<NetworkStatisticInfo, object>
    {
        private string Name { get; set; }

        public NetworkStatisticInfoCollection(ManagementScope ms, string deviceName = "")
        {
            WmiClass = "Win32_PerfRawData_Tcpip_NetworkInterface";
            Config = null;
            Name = deviceName;
            Data = new List<NetworkStatisticInfo>();
            Query = "SELECT BytesReceivedPerSec, BytesSentPerSec, BytesTotalPerSec, Name, OutputQueueLength, PacketsOutboundDiscarded, PacketsOutboundErrors, PacketsPerSec, PacketsReceivedDiscarded, PacketsReceivedErrors, PacketsReceivedNonUnicastPerSec, PacketsReceivedPerSec, PacketsReceivedUnicastPerSec, PacketsReceivedUnknown, PacketsSentNonUnicastPerSec, PacketsSentPerSec, PacketsSentUnicastPerSec, Timestamp_Sys100NS FROM " + WmiClass;
            // A null or empty name leaves the query unfiltered. Backslashes are doubled first and
            // single quotes are then backslash-escaped, so the name stays one WQL string literal:
            // a\b'c becomes a\\b\'c. Escaping quotes first would double the backslashes they add.
            if (!string.IsNullOrEmpty(Name))
                Query = Query + " WHERE Name='" + Name.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            List<NetworkStatisticInfo> sil = HardwareOperation.GetNetworkStatisticInformation(Searcher);
            Data = sil;
        }
    }
}
