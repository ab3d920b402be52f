/*
 * Data-contract model of one event log record: record number, log file, type, source, event code,
 * generation time, message and insertion strings. Every property is a DataMember, so all of them
 * are serialized.
 */
using System;
using System.Runtime.Serialization;

using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.Events
{
    [DataContract]
    public class EventInfo : IEventInfo
    {
        [DataMember]
        public int RecordNumber { get; set; }

        [DataMember]
        public string LogFile { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public DateTime TimeGenerated { get; set; }

        [DataMember]
        public int EventCode { get; set; }

        [DataMember]
        public string[] InsertionStrings { get; set; }

        [DataMember]
        public string SourceName { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
