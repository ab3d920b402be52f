/*
 * Describes one Windows service. It records names, binary path, run-as account, host ProcessId,
 * start mode, state, and whether it accepts pause and stop.
 */
namespace Prisarex.Models.V2.Services;

public interface IServiceInfo
{
  bool AcceptPause { get; set; }
  bool AcceptStop { get; set; }
  string Description { get; set; }
  string DisplayName { get; set; }
  string Name { get; set; }
  string PathName { get; set; }
  int ProcessId { get; set; }
  string StartMode { get; set; }
  string StartName {get; set; }
  string State { get; set; }
  string ServiceType { get; set; }
  bool IsDelayedAutoStart { get; set; }
}
