using Prisarex.Models.V2.SystemInformation;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.SystemInformation;

/// <summary>
/// Interface for <see cref="BaseBoardProvider"/>
/// </summary>
public interface IBaseBoardProvider : IWmiPullModelBase<IBaseBoardInfo>
{
}
