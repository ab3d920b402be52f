/*
 * Data-contract model of the installed processor: architecture, manufacturer, name, identifiers,
 * socket, revision, speed, L2 and L3 cache sizes, and counts of packages, cores and logical
 * processors.
 */
using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Hardware.Processor
{
    [DataContract]
    public class ProcessorInfo : IProcessorInfo
    {
        public ProcessorInfo()
        {
            // The "x86" value holds only for instances made with new. DataContractSerializer does
            // not run constructors, so a deserialized instance takes its value from the payload.
            Architecture = "x86"; // default is x86, to be overwritten when 64-bit is determined
        }

        [DataMember]
        public string Architecture { get; set; }

        [DataMember]
        public int Cores { get; set; }

        [DataMember]
        public int Count { get; set; }

        /// <summary>
        /// Stored on its own rather than derived from Cores and LogicalProcessors, so whoever fills
        /// the model must keep the three consistent.
        /// </summary>
        [DataMember]
        public bool IsHyperThreaded { get; set; }

        [DataMember]
        public long L2CacheSize { get; set; }

        [DataMember]
        public long L3CacheSize { get; set; }

        [DataMember]
        public int LogicalProcessors { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ProcessorId { get; set; }

        [DataMember]
        public int Revision { get; set; }

        [DataMember]
        public string SocketDesignation { get; set; }

        [DataMember]
        public int Speed { get; set; }

        [DataMember]
        public string UniqueId { get; set; }
    }
}
