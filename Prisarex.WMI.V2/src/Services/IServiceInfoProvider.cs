using Prisarex.Models.V2.Services;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Services;

/// <summary>
/// Interface for <see cref="ServiceInfoProvider"/>
/// </summary>
public interface IServiceInfoProvider : IWmiPullModelBase<IServiceInfo>
{
}
