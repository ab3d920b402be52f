/*
 * Carries one sample of raw counters for a network interface from
 * Win32_PerfRawData_Tcpip_NetworkInterface, together with its Timestamp_Sys100NS.
 */
namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class NetworkStatisticInfo
    {
        /// <summary>
        /// Because this is raw performance data, the PerSec properties hold counter values rather
        /// than rates; a rate needs two samples and their timestamps, which are the inputs
        /// CalculatePerfCounter takes.
        /// </summary>
        public long BytesReceivedPerSec { get; set; }

        public long BytesSentPerSec { get; set; }

        public long BytesTotalPerSec { get; set; }

        public string Name { get; set; }

        public int OutputQueueLength { get; set; }

        public int PacketsOutboundDiscarded { get; set; }

        public int PacketsOutboundErrors { get; set; }

        public int PacketsPerSec { get; set; }

        public int PacketsReceivedDiscarded { get; set; }

        public int PacketsReceivedErrors { get; set; }

        public int PacketsReceivedNonUnicastPerSec { get; set; }

        public int PacketsReceivedPerSec { get; set; }

        public int PacketsReceivedUnicastPerSec { get; set; }

        public int PacketsReceivedUnknown { get; set; }

        public int PacketsSentNonUnicastPerSec { get; set; }

        public int PacketsSentPerSec { get; set; }

        public int PacketsSentUnicastPerSec { get; set; }

        public ulong TimestampSys100Ns { get; set; }

        public NetworkStatisticInfo()
        {
        }
    }
}
