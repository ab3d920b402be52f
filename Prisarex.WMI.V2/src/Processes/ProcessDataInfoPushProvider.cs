/*
 * Streams Win32_Process data through a WMI push model. The constructor names the WMI class and
 * records the requested process id as text. It then declares which Win32_Process properties fill
 * which IProcessDataInfo members and builds the function that pairs an incoming record with a held
 * result by process id. Last, it creates the watcher with that function and applies the
 * configuration. WmiClass is set before it is handed to the query builder, and the pairing
 * function exists before CreateWatcher receives it.
 */
using System.Globalization;
using System.Management;
using Prisarex.Models.V2.Processes;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Processes;

/// <summary>
/// ProcessDataInfoPushProvider
/// </summary>
/// <seealso cref="WmiPushModelBase{IProcessDataInfo,ProcessDataInfo}" />
/// <seealso cref="IWmiPushModelBase" />
public sealed class ProcessDataInfoPushProvider :
    WmiPushModelBase<IProcessDataInfo, ProcessDataInfo>, IProcessDataInfoPushProvider
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the ProcessDataInfoPushProvider Class
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="config"></param>
    /// <param name="interval"></param>
    /// <param name="id"></param>
    public ProcessDataInfoPushProvider(ManagementScope ms, IProcessDataConfig config, int interval, int id = -1) :
        base(ms)
    {
        WmiClass = "Win32_Process";

        // Invariant culture keeps the text the same whatever the machine's number format, so the
        // default -1 always becomes "-1".
        Id = id.ToString(CultureInfo.InvariantCulture);

        // The interval is divided with integer arithmetic, so 2500 becomes 2 and any value under
        // 1000 becomes 0. The same quotient is passed to Update below.
        QueryBuilder = new WmiQueryBuilder<IProcessDataInfo>(WmiClass, true, interval / 1000)
            .AddProperty(a => a.CommandLine, nameof(IWin32_Process.CommandLine))
            .AddProperty(a => a.Description, nameof(IWin32_Process.Description))
            .AddProperty(a => a.ExecutablePath, nameof(IWin32_Process.ExecutablePath))
            .AddProperty(a => a.Handle, nameof(IWin32_Process.Handle))
            .AddProperty(a => a.KernelModeTime, nameof(IWin32_Process.KernelModeTime))
            .AddProperty(a => a.MaximumWorkingSetSize, nameof(IWin32_Process.MaximumWorkingSetSize))
            .AddProperty(a => a.MinimumWorkingSetSize, nameof(IWin32_Process.MinimumWorkingSetSize))
            .AddProperty(a => a.Name, nameof(IWin32_Process.Name))
            .AddProperty(a => a.OtherOperationCount, nameof(IWin32_Process.OtherOperationCount))
            .AddProperty(a => a.OtherTransferCount, nameof(IWin32_Process.OtherTransferCount))
            .AddProperty(a => a.PageFaults, nameof(IWin32_Process.PageFaults))
            .AddProperty(a => a.ParentProcessId, nameof(IWin32_Process.ParentProcessId))
            .AddProperty(a => a.ProcessId, nameof(IWin32_Process.ProcessId))
            .AddProperty(a => a.QuotaNonPagedPoolUsage, nameof(IWin32_Process.QuotaNonPagedPoolUsage))
            .AddProperty(a => a.QuotaPeakNonPagedPoolUsage, nameof(IWin32_Process.QuotaPeakNonPagedPoolUsage))
            .AddProperty(a => a.QuotaPagedPoolUsage, nameof(IWin32_Process.QuotaPagedPoolUsage))
            .AddProperty(a => a.QuotaPeakPagedPoolUsage, nameof(IWin32_Process.QuotaPeakPagedPoolUsage))
            .AddProperty(a => a.ReadOperationCount, nameof(IWin32_Process.ReadOperationCount))
            .AddProperty(a => a.ReadTransferCount, nameof(IWin32_Process.ReadTransferCount))
            .AddProperty(a => a.UserModeTime, nameof(IWin32_Process.UserModeTime))
            .AddProperty(a => a.WriteOperationCount, nameof(IWin32_Process.WriteOperationCount))
            .AddProperty(a => a.WriteTransferCount, nameof(IWin32_Process.WriteTransferCount));

        // With the default id of -1, any held result whose ProcessId equals the incoming record's
        // ProcessId is returned. With a given id, say 42, a record for process 7 finds nothing and
        // yields null. The lambdas read Results each time they are called, not when they are
        // built.
        Func<IProcessDataInfo, IProcessDataInfo> nextResult = id == -1
            ? x => Results.FirstOrDefault(y => y.ProcessId == x.ProcessId)
            : x => Results.FirstOrDefault(y => y.ProcessId == id && y.ProcessId == x.ProcessId);

        CreateWatcher(nextResult);

        Update(config, interval / 1000);
    }

    #endregion
}
