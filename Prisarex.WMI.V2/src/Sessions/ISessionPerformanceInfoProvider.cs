using Prisarex.Models.V2.Sessions;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Sessions;

/// <summary>
/// Interface for <see cref="SessionPerformanceInfoProvider"/>
/// </summary>
public interface ISessionPerformanceInfoProvider : IWmiPullModelBase<ISessionPerformanceInfo>
{
}
