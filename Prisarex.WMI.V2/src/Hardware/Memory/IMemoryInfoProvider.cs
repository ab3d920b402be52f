using Prisarex.Models.V2.Hardware.Memory;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Memory;

/// <summary>
/// Interface for <see cref="MemoryInfoProvider"/>
/// </summary>
public interface IMemoryInfoProvider : IWmiPullModelBase<IMemoryInfo>
{
}
