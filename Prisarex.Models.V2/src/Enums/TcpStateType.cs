/*
 * TCP connection states coded 0 to 10; the default value 0 is Established, not Unknown.
 */
namespace Prisarex.Models.V2.Enums;

public enum TcpStateType
{
  Established = 0,
  FinWait1 = 1,
  FinWait2 = 2,
  LastAck = 3,
  Listen = 4,
  SynReceived = 5,
  SynSend = 6,
  TimedWait = 7,
  CloseWait = 8,
  Closed = 9,
  Unknown = 10
}
