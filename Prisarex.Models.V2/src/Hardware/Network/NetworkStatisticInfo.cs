/*
 * Data-contract snapshot of one network interface's traffic counters, keyed by Name. It holds byte
 * and packet rates, sent and received counts split into unicast and non-unicast, discard and error
 * counts, output queue length and a timestamp.
 */
using System.Runtime.Serialization;

using Prisarex.Models.V2.Hardware;

namespace Prisarex.Models.V2.Hardware.Network
{
    [DataContract]
    public class NetworkStatisticInfo : INetworkStatisticInfo
    {
        /// <summary>
        /// The byte rates are longs while the packet counters are ints, so packet values above
        /// int.MaxValue (2,147,483,647) cannot be held.
        /// </summary>
        [DataMember]
        public long BytesReceivedPerSec { get; set; }

        [DataMember]
        public long BytesSentPerSec { get; set; }

        [DataMember]
        public long BytesTotalPerSec { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int OutputQueueLength { get; set; }

        [DataMember]
        public int PacketsOutboundDiscarded { get; set; }

        [DataMember]
        public int PacketsOutboundErrors { get; set; }

        [DataMember]
        public int PacketsPerSec { get; set; }

        [DataMember]
        public int PacketsReceivedDiscarded { get; set; }

        [DataMember]
        public int PacketsReceivedErrors { get; set; }

        [DataMember]
        public int PacketsReceivedNonUnicastPerSec { get; set; }

        [DataMember]
        public int PacketsReceivedPerSec { get; set; }

        [DataMember]
        public int PacketsReceivedUnicastPerSec { get; set; }

        [DataMember]
        public int PacketsReceivedUnknown { get; set; }

        [DataMember]
        public int PacketsSentNonUnicastPerSec { get; set; }

        [DataMember]
        public int PacketsSentPerSec { get; set; }

        [DataMember]
        public int PacketsSentUnicastPerSec { get; set; }

        /// <summary>
        /// Unsigned, unlike every other member, so converting it to a long needs care above
        /// long.MaxValue.
        /// </summary>
        [DataMember]
        public ulong TimestampSys100Ns { get; set; }
    }
}
