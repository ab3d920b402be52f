/*
 * One update to a product: a registry item with an install date, info link, state and UAC flag.
 */
using Prisarex.Models.V2.Base;

namespace Prisarex.Models.V2.InstalledApps;

public interface IProductUpdate : IRegistryItem
{
  string InstallDate { get; set; }
  string MoreInfoUrl { get; set; }
  int State { get; set; }
  bool IsUac { get; set; }
}
