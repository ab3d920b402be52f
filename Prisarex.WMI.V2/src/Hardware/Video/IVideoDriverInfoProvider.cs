using Prisarex.Models.V2.Hardware.Video;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Video;

/// <summary>
/// Interface for <see cref="VideoDriverInfoProvider"/>
/// </summary>
public interface IVideoDriverInfoProvider : IWmiPullModelBase<IVideoDriverInfo>
{
}
