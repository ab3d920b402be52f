/*
 * Streams raw per-process performance counters from Win32_PerfRawData_PerfProc_Process through the
 * same WMI push model as the Win32_Process provider. The constructor sets the class name, stores
 * the requested id as invariant text and maps counter properties onto IProcessPerfDataInfo
 * members. It then builds a pairing function keyed on IDProcess, creates the watcher with it and
 * applies the configuration. The constructor does no arithmetic on the counters, so values such as
 * PercentProcessorTime stay in the form the WMI class reports, alongside the two timestamp
 * properties selected with them.
 */
using System.Globalization;
using System.Management;
using Prisarex.Models.V2.Processes;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Processes;

/// <summary>
/// ProcessDataPerfInfoPushProvider
/// </summary>
/// <seealso cref="WmiPushModelBase{IProcessDataPerfInfo,ProcessDataPerfInfo}" />
/// <seealso cref="IWmiPushModelBase" />
public sealed class ProcessDataPerfInfoPushProvider :
    WmiPushModelBase<IProcessPerfDataInfo, ProcessPerfDataInfo>, IProcessDataPerfInfoPushProvider
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the ProcessDataPerfInfoPushProvider Class
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="config"></param>
    /// <param name="interval"></param>
    /// <param name="id"></param>
    public ProcessDataPerfInfoPushProvider(
        ManagementScope ms, IProcessPerfDataConfig config, int interval, int id = -1) : base(ms)
    {
        // The class name is set first because the query builder below receives it as its class
        // argument.
        WmiClass = "Win32_PerfRawData_PerfProc_Process";

        Id = id.ToString(CultureInfo.InvariantCulture);

        // Integer division turns an interval of 3000 into 3 and anything under 1000 into 0, and
        // Update receives the same quotient. Member names do not always match the WMI property
        // names: TimestampSys100Ns reads Timestamp_Sys100NS, and TimestampObject reads
        // Timestamp_Object.
        QueryBuilder = new WmiQueryBuilder<IProcessPerfDataInfo>(WmiClass, true, interval / 1000)
            .AddProperty(a => a.HandleCount, nameof(IWin32_PerfRawData_PerfProc_Process.HandleCount))
            .AddProperty(a => a.IODataBytesPerSec, nameof(IWin32_PerfRawData_PerfProc_Process.IODataBytesPerSec))
            .AddProperty(a => a.IODataOperationsPerSec,
                nameof(IWin32_PerfRawData_PerfProc_Process.IODataOperationsPerSec))
            .AddProperty(a => a.IOOtherBytesPerSec, nameof(IWin32_PerfRawData_PerfProc_Process.IOOtherBytesPerSec))
            .AddProperty(a => a.IOOtherOperationsPerSec,
                nameof(IWin32_PerfRawData_PerfProc_Process.IOOtherOperationsPerSec))
            .AddProperty(a => a.IOReadBytesPerSec, nameof(IWin32_PerfRawData_PerfProc_Process.IOReadBytesPerSec))
            .AddProperty(a => a.IOReadOperationsPerSec,
                nameof(IWin32_PerfRawData_PerfProc_Process.IOReadOperationsPerSec))
            .AddProperty(a => a.IOWriteBytesPerSec, nameof(IWin32_PerfRawData_PerfProc_Process.IOWriteBytesPerSec))
            .AddProperty(a => a.IOWriteOperationsPerSec,
                nameof(IWin32_PerfRawData_PerfProc_Process.IOWriteOperationsPerSec))
            .AddProperty(a => a.PageFaultsPerSec, nameof(IWin32_PerfRawData_PerfProc_Process.PageFaultsPerSec))
            .AddProperty(a => a.PageFileBytes, nameof(IWin32_PerfRawData_PerfProc_Process.PageFileBytes))
            .AddProperty(a => a.PageFileBytesPeak, nameof(IWin32_PerfRawData_PerfProc_Process.PageFileBytesPeak))
            .AddProperty(a => a.PoolNonpagedBytes, nameof(IWin32_PerfRawData_PerfProc_Process.PoolNonpagedBytes))
            .AddProperty(a => a.PoolPagedBytes, nameof(IWin32_PerfRawData_PerfProc_Process.PoolPagedBytes))
            .AddProperty(a => a.PriorityBase, nameof(IWin32_PerfRawData_PerfProc_Process.PriorityBase))
            .AddProperty(a => a.PrivateBytes, nameof(IWin32_PerfRawData_PerfProc_Process.PrivateBytes))
            .AddProperty(a => a.ThreadCount, nameof(IWin32_PerfRawData_PerfProc_Process.ThreadCount))
            .AddProperty(a => a.VirtualBytes, nameof(IWin32_PerfRawData_PerfProc_Process.VirtualBytes))
            .AddProperty(a => a.VirtualBytesPeak, nameof(IWin32_PerfRawData_PerfProc_Process.VirtualBytesPeak))
            .AddProperty(a => a.WorkingSet, nameof(IWin32_PerfRawData_PerfProc_Process.WorkingSet))
            .AddProperty(a => a.WorkingSetPeak, nameof(IWin32_PerfRawData_PerfProc_Process.WorkingSetPeak))
            .AddProperty(a => a.WorkingSetPrivate, nameof(IWin32_PerfRawData_PerfProc_Process.WorkingSetPrivate))
            .AddProperty(a => a.IDProcess, nameof(IWin32_PerfRawData_PerfProc_Process.IDProcess))
            .AddProperty(a => a.Name, nameof(IWin32_PerfRawData_PerfProc_Process.Name))
            .AddProperty(a => a.PercentPrivilegedTime,
                nameof(IWin32_PerfRawData_PerfProc_Process.PercentPrivilegedTime))
            .AddProperty(a => a.PercentProcessorTime,
                nameof(IWin32_PerfRawData_PerfProc_Process.PercentProcessorTime))
            .AddProperty(a => a.PercentUserTime, nameof(IWin32_PerfRawData_PerfProc_Process.PercentUserTime))
            .AddProperty(a => a.ElapsedTime, nameof(IWin32_PerfRawData_PerfProc_Process.ElapsedTime))
            .AddProperty(a => a.TimestampSys100Ns, nameof(IWin32_PerfRawData_PerfProc_Process.Timestamp_Sys100NS))
            .AddProperty(a => a.TimestampObject, nameof(IWin32_PerfRawData_PerfProc_Process.Timestamp_Object));


        // Process identity here is IDProcess, not ProcessId. With id -1, any held result with the
        // same IDProcess as the incoming record is returned. With id 42, only a held result for
        // process 42 can match, so a record for any other process yields null. Because the lambdas
        // reference Results, they see its contents at the time of each call.
        Func<IProcessPerfDataInfo, IProcessPerfDataInfo> nextResult = id == -1
            ? x => Results.FirstOrDefault(y => y.IDProcess == x.IDProcess)
            : x => Results.FirstOrDefault(
                y => y.IDProcess == id && y.IDProcess == x.IDProcess);

        // CreateWatcher gets the pairing function before Update applies the configuration, the
        // same order the Win32_Process provider uses.
        CreateWatcher(nextResult);

        Update(config, interval / 1000);
    }

    #endregion
}
