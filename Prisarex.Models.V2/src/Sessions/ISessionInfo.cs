/*
 * Describes one logon session: the user and domain, the client, protocol and connection state, its
 * times and idle span, and its traffic counters.
 */
namespace Prisarex.Models.V2.Sessions;

public interface ISessionInfo
{
  int SessionId { get; set; }
  string ProtocolType { get; set; } 
  bool IsLocal { get; set; }
  string ClientName { get; set; } 
  string DomainName { get; set; } 
  string UserName { get; set; } 
  string UserAccount { get; set; } 
  string WindowStationName { get; set; } 
  string ConnectionState { get; set; } 
  DateTime LogonTime { get; set; } 
  DateTime ConnectTime { get; set; } 
  DateTime LastInputTime { get; set; } 
  /// <summary>
  /// Only DisconnectTime is nullable, so null can mark a session with no disconnect time, while
  /// every other time always holds a value.
  /// </summary>
  DateTime? DisconnectTime { get; set; } 
  TimeSpan IdleTime { get; set; } 
  /// <summary>
  /// The byte and frame counters are uint, which holds 0 to 4,294,967,295 and can never be
  /// negative.
  /// </summary>
  uint IncomingBytes { get; set; } 
  uint OutgoingBytes { get; set; } 
  uint IncomingFrames { get; set; } 
  uint OutgoingFrames { get; set; } 
  uint IncomingCompressedBytes { get; set; } 
  uint OutgoingCompressedBytes { get; set; }
}
