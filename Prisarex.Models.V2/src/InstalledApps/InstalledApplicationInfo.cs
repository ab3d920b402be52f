/*
 * Data-contract model of one installed application. It adds uninstall-entry details to the
 * registry fields inherited from RegistryItem: publisher, version, install date, location and
 * source, support contacts and links, modify and uninstall commands, maintenance flags and
 * patches.
 */
using System.Runtime.Serialization;
using Prisarex.Models.V2.Base;
using Prisarex.Models.V2.Enums;

namespace Prisarex.Models.V2.InstalledApps
{
    [DataContract]
    public class InstalledApplicationInfo : RegistryItem, IInstalledApplicationInfo
    {
        [DataMember]
        public string Comments { get; set; }

        [DataMember]
        public string Contact { get; set; }

        [DataMember]
        public string DisplayVersion { get; set; }

        /// <summary>
        /// Kept as a string, unlike the long InstallLocationSize below and InstalledAppSummary's
        /// long size, so any numeric use requires parsing.
        /// </summary>
        [DataMember]
        public string EstimatedSize { get; set; }

        [DataMember]
        public string HelpLink { get; set; }

        [DataMember]
        public string HelpTelephone { get; set; }

        [DataMember]
        public string InstallDate { get; set; }

        [DataMember]
        public string InstallLocation { get; set; }

        [DataMember]
        public long InstallLocationSize { get; set; }

        [DataMember]
        public string InstallSource { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string ModifyPath { get; set; }

        /// <summary>
        /// NoModify, NoRepair and NoRemove each default to false when never assigned.
        /// </summary>
        [DataMember]
        public bool NoModify { get; set; }

        [DataMember]
        public bool NoRepair { get; set; }

        [DataMember]
        public bool NoRemove { get; set; }

        [DataMember]
        public string Publisher { get; set; }

        [DataMember]
        public string UninstallString { get; set; }

        [DataMember]
        public string URLInfoAbout { get; set; }

        [DataMember]
        public string URLUpdateInfo { get; set; }

        [DataMember]
        public IProductUpdate[] Patches { get; set; }
    }
}
