/*
 * Groups installed-app summaries under one Volume; having no access modifier, the interface is
 * internal to its assembly.
 */
namespace Prisarex.Models.V2.InstalledApps;

interface IDriveGroup
{
  string Volume { get; set; }
  InstalledAppSummary[] Summaries { get; set; }
}
