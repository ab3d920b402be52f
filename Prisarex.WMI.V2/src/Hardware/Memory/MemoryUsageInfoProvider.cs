using Prisarex.Models.V2.Hardware.Memory;
using Prisarex.WMI.Framework.V2;
using System;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Memory
{
    /// <summary>A memory subsystem performance information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Memory.IMemoryUsageInfo,Prisarex.Models.V2.Hardware.Memory.MemoryUsageInfo}"/>
    public sealed class MemoryUsageInfoProvider : WmiPullModelBase<IMemoryUsageInfo, MemoryUsageInfo>, IMemoryUsageInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the MemoryUsageInfoProvider class.</summary>
        public MemoryUsageInfoProvider(ManagementScope ms) : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_PerfRawData_PerfOS_Memory";

            //Build default query
            QueryBuilder = new WmiQueryBuilder<IMemoryUsageInfo>(WmiClass)
                .AddProperty(a => a.AvailableBytes, "AvailableBytes")
                .AddProperty(a => a.CacheBytes, "CacheBytes")
                .AddProperty(a => a.CacheBytesPeak, "CacheBytesPeak")
                .AddProperty(a => a.CommittedBytes, "CommittedBytes")
                .AddProperty(a => a.CommitLimit, "CommitLimit")
                .AddProperty(a => a.PoolNonpagedBytes, "PoolNonpagedBytes")
                .AddProperty(a => a.PoolPagedBytes, "PoolPagedBytes")
                .AddProperty(a => a.PoolPagedResidentBytes, "PoolPagedResidentBytes")
                .AddProperty(a => a.SystemCacheResidentBytes, "SystemCacheResidentBytes")
                .AddProperty(a => a.SystemCodeResidentBytes, "SystemCodeResidentBytes")
                .AddProperty(a => a.SystemCodeTotalBytes, "SystemCodeTotalBytes")
                .AddProperty(a => a.SystemDriverResidentBytes, "SystemDriverResidentBytes")
                .AddProperty(a => a.SystemDriverTotalBytes, "SystemDriverTotalBytes")
                .AddProperty(a => a.TimestampSys100Ns, "Timestamp_Sys100NS");

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion
    }
}
