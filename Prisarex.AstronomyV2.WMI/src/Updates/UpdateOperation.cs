/*
 * Reads hotfix records from a WMI searcher into UpdateInfo objects, copying each property as text
 * when it is present, and converts hexadecimal file-time strings to UTC DateTime values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Updates
{
    public static class UpdateOperation
    {
        public static List<UpdateInfo> GetHotfixes(ManagementObjectSearcher searcher)
        {
            List<UpdateInfo> updates = new List<UpdateInfo>();
            try
            {
                // Any exception ends the loop silently and returns the records read so far, so a
                // query that fails at once returns an empty list.
                foreach (ManagementBaseObject wmiObject in searcher.Get())
                {
                    UpdateInfo ui = new UpdateInfo();
                    if (wmiObject["HotFixID"] != null)
                    {
                        ui.HotFixID = wmiObject["HotFixID"].ToString();
                    }
                    if (wmiObject["ServicePackInEffect"] != null)
                    {
                        ui.ServicePackInEffect = wmiObject["ServicePackInEffect"].ToString();
                    }
                    if (wmiObject["InstalledOn"] != null)
                    {
                        ui.InstalledOn = wmiObject["InstalledOn"].ToString();
                    }
                    if (wmiObject["Description"] != null)
                    {
                        ui.Description = wmiObject["Description"].ToString();
                    }
                    if (wmiObject["Caption"] != null)
                    {
                        ui.Caption = wmiObject["Caption"].ToString();
                    }
                    if (wmiObject["InstalledBy"] != null)
                    {
                        ui.InstalledBy = wmiObject["InstalledBy"].ToString();
                    }
                    updates.Add(ui);
                }
            }
            catch
            {
            }
            return updates;

        }

        /// <summary>
        /// Parses the string as hex without a 0x prefix, then treats the number as 100-nanosecond
        /// ticks since the file-time epoch, in UTC. Example: "A" is 10 ticks, one microsecond past
        /// that epoch. A string that is not hex throws FormatException, and a value with the top
        /// bit set parses as negative, which makes FromFileTimeUtc throw.
        /// </summary>
        public static DateTime ConvertFileTimeToDateTime(string fileTime)
        {
            Int64 intTime = Int64.Parse(fileTime, NumberStyles.AllowHexSpecifier);
            DateTime dt = DateTime.FromFileTimeUtc(intTime);
            return dt;
        }
    }

  
}
