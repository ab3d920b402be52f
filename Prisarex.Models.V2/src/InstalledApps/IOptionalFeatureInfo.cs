/*
 * One optional feature: its name, its package and its install state as an integer code.
 */
namespace Prisarex.Models.V2.InstalledApps
{
  public interface IOptionalFeatureInfo
  {
    string Name { get; set; }
    string PackageName { get; set; }
    int InstallState { get; set; }
  }
}
