/*
 * Reads operating system details through WMI. GetDynamicOsValues fills the two free-memory values
 * from a caller's searcher, while GetStaticOsValues runs its own SELECT * query, disposes that
 * searcher and resolves the numeric OS language through GetOsLanguage. GetOsLanguage maps common
 * locale IDs to names and otherwise falls back to GetOsLanguageFromRegistry, which scans language
 * subkeys in the target computer's local machine hive via RegistryOperation. Both WMI readers
 * catch failures, so callers receive an object holding whatever values were set before the error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using Microsoft.Win32;
using Prisarex.AstronomyV2.WMI.Registry;

namespace Prisarex.AstronomyV2.WMI.OperatingSystem
{
    public static class OperatingSystemOperation
    {
        #region public Static OperatingSystemDynamicInfo GetDynamicOsValues(ManagementObjectSearcher searcher)

        /// <summary>
        /// The searcher belongs to the caller and is not disposed here. If it returns several
        /// instances, later ones overwrite earlier values, and any query failure leaves the
        /// defaults of 0.
        /// </summary>
        public static OperatingSystemDynamicInfo GetDynamicOsValues(ManagementObjectSearcher searcher)
        {
            OperatingSystemDynamicInfo information = new OperatingSystemDynamicInfo();
            try
            {
                foreach (ManagementBaseObject obj in searcher.Get())
                {
                    // Each property is checked for null first, so a null value leaves the property
                    // untouched instead of being converted.
                    if (obj["FreePhysicalMemory"] != null) information.FreePhysicalMemory = Convert.ToInt64(obj["FreePhysicalMemory"]);
                    if (obj["FreeVirtualMemory"] != null) information.FreeVirtualMemory = Convert.ToInt64(obj["FreeVirtualMemory"]);
                }
            }
            catch { }
            return information;
        }

        #endregion

        #region public Static OperatingSystemStaticInfo GetStaticOsValues(string computername, ManagementScope managementScope)

        /// <summary>
        /// Anything the query cannot supply keeps its default, such as Architecture "32-bit" or
        /// Version 0. The searcher is created here and disposed in the finally block even when the
        /// query fails.
        /// </summary>
        public static OperatingSystemStaticInfo GetStaticOsValues(string computername, ManagementScope managementScope)
        {
            OperatingSystemStaticInfo information = new OperatingSystemStaticInfo();
            WqlObjectQuery query = new WqlObjectQuery("SELECT * FROM Win32_OperatingSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, query);
            try
            {
                foreach (ManagementBaseObject obj in searcher.Get())
                {
                    // Reading a property the instance lacks throws, so this inner catch keeps the
                    // "32-bit" default when OSArchitecture is absent without abandoning the
                    // remaining properties.
                    try
                    {
                        if (obj["OSArchitecture"] != null)
                         information.Architecture = obj["OSArchitecture"].ToString();
                    }
                    catch { }
                    if (obj["Caption"] != null) information.Caption = obj["Caption"].ToString();
                    // ManagementDateTimeConverter parses the DMTF datetime strings that WMI
                    // returns into DateTime values.
                    if (obj["InstallDate"] != null) information.InstallDate = ManagementDateTimeConverter.ToDateTime(obj["InstallDate"].ToString());
                    if (obj["LastBootUpTime"] != null) information.LastBootTime = ManagementDateTimeConverter.ToDateTime(obj["LastBootUpTime"].ToString());
                    if (obj["TotalVirtualMemorySize"] != null) information.TotalVirtualMemory = Convert.ToInt64(obj["TotalVirtualMemorySize"]);
                    if (obj["TotalVisibleMemorySize"] != null) information.TotalPhysicalMemory = Convert.ToInt64(obj["TotalVisibleMemorySize"]);
                    // Version keeps only the major and minor parts, so text 4.7.123 splits into 4,
                    // 7 and 123 and becomes 4.7. InvariantCulture makes the dot parse as a decimal
                    // point under any locale. A null Version throws before FullVersion is set, and
                    // a single-part version leaves Version at 0; the catch absorbs both.
                    try
                    {
                        string fullVersion = obj["Version"].ToString();
                        information.FullVersion = fullVersion;
                        string[] str = fullVersion.Split('.');
                        information.Version = Convert.ToDouble(str[0] + "." + str[1], CultureInfo.InvariantCulture);
                    }
                    catch { }
                    if (obj["CSDVersion"] != null) information.ServicePack = obj["CSDVersion"].ToString();
                    if (obj["OSLanguage"] != null)
                    {
                        // OSLanguage arrives as a numeric locale ID, which GetOsLanguage turns
                        // into a name, falling back to the registry for IDs it does not list.
                        int pp = Convert.ToInt32(obj["OSLanguage"]);
                        information.Language = GetOsLanguage(computername, managementScope, pp);
                    }
                }
            }
            catch { }
            finally
            {
                searcher.Dispose();
            }
            return information;
        }

        #endregion Static OperatingSystemStaticInfo GetStaticOsValues(string computername, ManagementScope managementScope)

        #region public Static String GetOSLanguage(string computername, ManagementScope managementScope, int langId)

        /// <summary>
        /// A fixed switch covers common locale IDs: 1033 gives "English - US" and 2057 gives
        /// "English - UK". Any other ID, such as 1029, goes to GetOsLanguageFromRegistry, which is
        /// the only use of computername and managementScope in this method.
        /// </summary>
        public static string GetOsLanguage(string computername, ManagementScope managementScope, int langId)
        {
            string result = "";
            switch (langId)
            {
                case 0: result = "Neutral"; break;
                case 1: result = "Arabic - SaudiArabia"; break;
                case 13: result = "Hebrew"; break;
                case 25: result = "Russian"; break;
                case 69: result = "Bengali"; break;
                case 76: result = "Malayalam"; break;
                case 1026: result = "Bulgarian"; break;
                case 1027: result = "Catalan"; break;
                case 2052: result = "Chinese - Simplified"; break;
                case 1028: result = "Chinese - Traditional"; break;
                case 3076: result = "Chinese - HongKong"; break;
                case 1050: result = "Croatian"; break;
                case 1043: result = "Dutch"; break;
                case 1033: result = "English - US"; break;
                case 2057: result = "English - UK"; break;
                case 1036: result = "French"; break;
                case 1031: result = "German"; break;
                case 1095: result = "Gujarati"; break;
                case 1081: result = "Hindi"; break;
                case 1039: result = "Icelandic"; break;
                case 1057: result = "Indonesian"; break;
                case 1040: result = "Italian"; break;
                case 1041: result = "Japanese"; break;
                case 1099: result = "Kannada"; break;
                case 1042: result = "Korean"; break;
                case 1062: result = "Latvian"; break;
                case 1063: result = "Lithuanian"; break;
                case 1086: result = "Malay - Malaysia"; break;
                case 1102: result = "Marathi"; break;
                case 1044: result = "Norwegian - Bokmal"; break;
                case 1046: result = "Portuguese - Brazil"; break;
                case 2070: result = "Porguguese - Portugal"; break;
                case 1094: result = "Punjabi"; break;
                case 1048: result = "Romanian"; break;
                case 3098: result = "Serbian - Cyrillic"; break;
                case 2074: result = "Serbian - Latin"; break;
                case 1051: result = "Slovak"; break;
                case 1060: result = "Slovenian"; break;
                case 3082: result = "Spanish - Modern"; break;
                case 1053: result = "Swedish"; break;
                case 1097: result = "Tamil"; break;
                case 1098: result = "Teluga"; break;
                case 1054: result = "Thai"; break;
                case 1058: result = "Ukranian"; break;
                case 1056: result = "Urdu"; break;
                case 1066: result = "Vietnamese"; break;
                default:
                    result = GetOsLanguageFromRegistry(computername, managementScope, langId); break;
            }
            return result;
        }

        /// <summary>
        /// Lists the subkeys under ContentIndex\Language, then reads each subkey's values as
        /// name/data pairs, looking for a value named Locale whose data parses to langId. The
        /// matching subkey name, with underscores shown as " - ", becomes the result, so a subkey
        /// A_B yields "A - B"; with no match the result is an empty string.
        /// </summary>
        private static string GetOsLanguageFromRegistry(string computername, ManagementScope managementScope, int langId)
        {
            string result = "";

            string[] langSubKeyList = RegistryOperation.GetRegistrySubKeyList(RegistryHive.LocalMachine, @"SYSTEM\CurrentControlSet\Control\ContentIndex\Language", computername, managementScope);
            List<string[]> gg;
            string subKeyToUse, valueToCheck, valueData;
            bool found = false;
            string langToUse = "";
            foreach (string langSubKey in langSubKeyList)
            {
                subKeyToUse = @"SYSTEM\CurrentControlSet\Control\ContentIndex\Language\" + langSubKey;
                gg = RegistryOperation.GetRegistryValueList(RegistryHive.LocalMachine, subKeyToUse, computername, managementScope);
                foreach (string[] item in gg)
                {
                    valueToCheck = item[0];
                    valueData = item[1];
                    // Convert.ToInt32 parses the value data as decimal text; on a match, the break
                    // ends the scan of this subkey's values.
                    if ((valueToCheck == "Locale") && (Convert.ToInt32(valueData) == langId))
                    {
                        langToUse = langSubKey;
                        found = true;
                        break;
                    }
                    if (found == true)
                        break;
                }
            }
            if (!string.IsNullOrEmpty(langToUse))
            {
                result = langToUse.Replace("_", " - ");
            }

            return result;
        }

        #endregion public Static String GetOSLanguage(string computername, ManagementScope managementScope, int langId)
    }
}
