/*
 * Per-interface traffic counters, identified by Name. They cover byte and packet rates split by
 * direction and by unicast or non-unicast, errors, discards, unknown packets and output queue
 * length. Byte figures are long and packet figures are int, and each reading carries a
 * 100-nanosecond timestamp.
 */
namespace Prisarex.Models.V2.Hardware.Network;

public interface INetworkStatisticInfo
{
  long BytesReceivedPerSec { get; set; }
  long BytesSentPerSec { get; set; }
  long BytesTotalPerSec { get; set; }
  string Name { get; set; }
  int OutputQueueLength { get; set; }
  int PacketsOutboundDiscarded { get; set; }
  int PacketsOutboundErrors { get; set; }
  int PacketsPerSec { get; set; }
  int PacketsReceivedDiscarded { get; set; }
  int PacketsReceivedErrors { get; set; }
  int PacketsReceivedNonUnicastPerSec { get; set; }
  int PacketsReceivedPerSec { get; set; }
  int PacketsReceivedUnicastPerSec { get; set; }
  int PacketsReceivedUnknown { get; set; }
  int PacketsSentNonUnicastPerSec { get; set; }
  int PacketsSentPerSec { get; set; }
  int PacketsSentUnicastPerSec { get; set; }
  ulong TimestampSys100Ns { get; set; }
}
