/*
 * One volume and the estimated size of the apps counted on it.
 */
namespace Prisarex.Models.V2.InstalledApps;

public interface IInstalledAppSummary
{
  string Volume { get; set; }
  long EstimatedSize { get; set; }
}
