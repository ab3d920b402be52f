using Prisarex.Models.V2.Updates;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Updates;

/// <summary>
/// Interface for <see cref="UpdateInfoProvider"/>
/// </summary>
public interface IUpdateInfoProvider : IWmiPullModelBase<IUpdateInfo>
{
}
