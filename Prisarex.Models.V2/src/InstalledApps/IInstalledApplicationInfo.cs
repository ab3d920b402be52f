/*
 * Describes one installed application. It extends IRegistryItem with uninstall-entry fields such
 * as version, publisher, install location, support links and the modify, repair and remove flags.
 * It also holds the updates applied to it in Patches.
 */
using Prisarex.Models.V2.Base;

namespace Prisarex.Models.V2.InstalledApps
{
  public interface IInstalledApplicationInfo : IRegistryItem
  {
    string Comments { get; set; }
    string Contact { get; set; }

    string DisplayVersion { get; set; }

    /// <summary>
    /// EstimatedSize is held as text, whereas InstallLocationSize below is a number.
    /// </summary>
    string EstimatedSize { get; set; }

    string HelpLink { get; set; }

    string HelpTelephone { get; set; }

    string InstallDate { get; set; }

    string InstallLocation { get; set; }

    long InstallLocationSize { get; set; }

    string InstallSource { get; set; }
    string Language { get; set; }
    string ModifyPath { get; set; }
    bool NoModify { get; set; }
    bool NoRepair { get; set; }
    bool NoRemove { get; set; }
    string Publisher { get; set; }
    string UninstallString { get; set; }
    string URLInfoAbout { get; set; }
    string URLUpdateInfo { get; set; }
    IProductUpdate[] Patches { get; set; }
  }
}
