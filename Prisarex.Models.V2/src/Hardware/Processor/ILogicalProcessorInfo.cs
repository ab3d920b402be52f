namespace Prisarex.Models.V2.Hardware.Processor;

/// <summary>
/// Counters for one logical processor; Name tells which processor the reading is for.
/// </summary>
public interface ILogicalProcessorInfo
{
  /// <summary>
  /// The name of the object, identifies a CPU
  /// </summary>
  string Name { get; set; }

  /// <summary>
  /// Percentage of time that the processor was idle
  /// </summary>
  long PercentIdleTime { get; set; }

  /// <summary>
  /// Percentage of time this processor is in interrupt mode
  /// </summary>
  long PercentInterruptTime { get; set; }

  /// <summary>
  /// Percentage of time this processor is in privileged (kernel) mode
  /// </summary>
  long PercentPrivilegedTime { get; set; }

  /// <summary>
  /// Percentage of time this processor is busy
  /// </summary>
  long PercentProcessorTime { get; set; }

  /// <summary>
  /// Percentage of time this processor spends in user mode.
  /// </summary>
  long PercentUserTime { get; set; }
  /// <summary>
  /// The sample time in 100-nanosecond ticks, so percentages can come from two readings.
  /// </summary>
  ulong TimestampSys100Ns { get; set; }
}
