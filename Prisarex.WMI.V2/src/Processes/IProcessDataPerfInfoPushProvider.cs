using Prisarex.Models.V2.Processes;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Processes;

/// <summary>
/// Interface for <see cref="ProcessDataPerfInfoPushProvider"/>
/// </summary>
public interface IProcessDataPerfInfoPushProvider : IWmiPushModelBase<IProcessPerfDataInfo>
{
    /// <summary>Raised for an instance that appeared.</summary>
    event WmiPushModelBase<IProcessPerfDataInfo, ProcessPerfDataInfo>.ItemChangedEventHandler ItemsAdded;

    /// <summary>Raised for a held instance that changed; the sender is the entry it replaced.</summary>
    event WmiPushModelBase<IProcessPerfDataInfo, ProcessPerfDataInfo>.ItemChangedEventHandler ItemsModified;

    /// <summary>Raised for a held instance that went away.</summary>
    event WmiPushModelBase<IProcessPerfDataInfo, ProcessPerfDataInfo>.ItemChangedEventHandler ItemsDeleted;
}
