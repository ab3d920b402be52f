using Prisarex.Models.V2.Processes;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Processes;

/// <summary>
/// Interface for <see cref="ProcessDataInfoProvider"/>
/// </summary>
public interface IProcessDataInfoProvider : IWmiPullModelBase<IProcessDataInfo>
{
}
