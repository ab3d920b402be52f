/*
 * Data-contract snapshot of one logical processor's time split, identified by Name: idle,
 * interrupt, privileged, user and total processor time percentages, plus a timestamp.
 */
using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Hardware.Processor
{
    [DataContract]
    public class LogicalProcessorInfo : ILogicalProcessorInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public long PercentIdleTime { get; set; }

        [DataMember]
        public long PercentInterruptTime { get; set; }

        [DataMember]
        public long PercentPrivilegedTime { get; set; }

        [DataMember]
        public long PercentProcessorTime { get; set; }

        [DataMember]
        public long PercentUserTime { get; set; }

        [DataMember]
        public ulong TimestampSys100Ns { get; set; }
    }
}
