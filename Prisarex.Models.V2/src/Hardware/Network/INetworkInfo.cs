/*
 * Bundles one adapter's hardware record and its configuration record under a single AdapterId.
 */
namespace Prisarex.Models.V2.Hardware.Network
{
  public interface INetworkInfo
  {
    INetworkAdapterInfo NetworkAdapterInfo { get; set; }

    INetworkAdapterConfigurationInfo NetworkAdapterConfigurationInfo { get; set; }
    
    string AdapterId { get; set; }
  }
}
