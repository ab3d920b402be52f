/*
 * Data-contract snapshot of system memory counters: available bytes, cache and cache peak,
 * committed bytes and commit limit, paged and nonpaged pool, and resident and total sizes of
 * system code, drivers and cache, plus a timestamp.
 */
using System;
using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Hardware.Memory
{
    /// <summary>
    /// Represents the general memory utilisation.
    /// </summary>
    [DataContract]
    public class MemoryUsageInfo : IMemoryUsageInfo
    {
        [DataMember]
        public long AvailableBytes { get; set; }

        [DataMember]
        public long CacheBytes { get; set; }

        [DataMember]
        public long CacheBytesPeak { get; set; }

        [DataMember]
        public long CommittedBytes { get; set; }

        [DataMember]
        public long CommitLimit { get; set; }

        [DataMember]
        public long PoolNonpagedBytes { get; set; }

        [DataMember]
        public long PoolPagedBytes { get; set; }

        [DataMember]
        public long PoolPagedResidentBytes { get; set; }

        [DataMember]
        public long SystemCacheResidentBytes { get; set; }

        [DataMember]
        public long SystemCodeResidentBytes { get; set; }

        [DataMember]
        public long SystemCodeTotalBytes { get; set; }

        [DataMember]
        public long SystemDriverResidentBytes { get; set; }

        [DataMember]
        public long SystemDriverTotalBytes { get; set; }

        /// <summary>
        /// This is the only unsigned member, while every counter above is a long, so copying it
        /// into a long needs a checked cast for values above long.MaxValue.
        /// </summary>
        [DataMember]
        public ulong TimestampSys100Ns { get; set; }
    }
}
