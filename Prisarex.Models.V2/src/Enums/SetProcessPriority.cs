/*
 * Each member takes the integer value of a ProcessPriorityClass member, so it can be cast straight
 * to that type.
 */
namespace Prisarex.Models.V2.Enums;

public enum SetProcessPriority
{
  Realtime = (int)System.Diagnostics.ProcessPriorityClass.RealTime,
  High = (int)System.Diagnostics.ProcessPriorityClass.High,
  AboveNormal = (int)System.Diagnostics.ProcessPriorityClass.AboveNormal,
  Normal = (int)System.Diagnostics.ProcessPriorityClass.Normal,
  BelowNormal = (int)System.Diagnostics.ProcessPriorityClass.BelowNormal,
  /// <summary>
  /// Low maps to Idle, the lowest class that ProcessPriorityClass offers.
  /// </summary>
  Low = (int)System.Diagnostics.ProcessPriorityClass.Idle
}
