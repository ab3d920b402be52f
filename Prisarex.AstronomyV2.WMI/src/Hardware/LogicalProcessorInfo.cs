/*
 * Holds one row of raw processor counters; its long counters and ulong TimestampSys100Ns match the
 * parameter types of MSPerformanceAlgorithms.CalculatePerf100NsecTimer.
 */
namespace Prisarex.AstronomyV2.WMI.Hardware
{
    public class LogicalProcessorInfo
    {
        public string Name { get; set; }

        public long PercentIdleTime { get; set; }

        public long PercentInterruptTime { get; set; }

        public long PercentPrivilegedTime { get; set; }

        public long PercentProcessorTime { get; set; }

        public long PercentUserTime { get; set; }

        public ulong TimestampSys100Ns { get; set; }

        public LogicalProcessorInfo()
        {
        }
    }
}
