using Prisarex.Models.V2.Hardware.Processor;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Processor;

/// <summary>
/// Interface for <see cref="LogicalProcessorInfoProvider"/>
/// </summary>
public interface ILogicalProcessorInfoProvider : IWmiPullModelBase<ILogicalProcessorInfo>
{
}
