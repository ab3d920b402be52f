/*
 * Two run states for a process or thread; Running is 0 and so is the default.
 */
namespace Prisarex.Models.V2.Enums;

public enum ThreadStatus
{
  Running = 0,
  Suspended = 1
}
