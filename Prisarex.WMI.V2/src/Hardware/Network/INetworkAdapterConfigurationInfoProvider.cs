using Prisarex.Models.V2.Hardware.Network;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Network;

/// <summary>
/// Interface for <see cref="NetworkAdapterConfigurationInfoProvider"/>
/// </summary>
public interface INetworkAdapterConfigurationInfoProvider : IWmiPullModelBase<INetworkAdapterConfigurationInfo>
{
}
