using Prisarex.Models.V2.Hardware.Disk;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Disk;

/// <summary>
/// Interface for <see cref="LogicalDiskInfoProvider"/>
/// </summary>
public interface ILogicalDiskInfoProvider : IWmiPullModelBase<ILogicalDiskInfo>
{
}
