using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Security;
using Microsoft.Win32;

namespace Prisarex.AstronomyV2.WMI
{
    /// <summary>
    /// Connection, query and conversion helpers shared by the WMI readers and the UI.
    /// </summary>
    public static class GeneralOperation
    {
        /// <summary>
        /// Connects to root\cimv2 on the machine. Credentials go only to a remote machine, since WMI
        /// refuses them for a local connection. On failure Manage is the unconnected scope and
        /// Messages holds the reason.
        /// </summary>
        public static WMIConnection Connect(string machine, string user, SecureString password)
        {
            var options = new ConnectionOptions();
            if (!string.IsNullOrEmpty(machine) && machine != "." && !machine.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                && !machine.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                options.Username = user;
                options.SecurePassword = password;
            }

            var connection = new WMIConnection { Manage = new ManagementScope("\\\\" + machine + "\\root\\cimv2", options) };
            try
            {
                connection.Manage.Connect();
            }
            catch (Exception exc)
            {
                connection.Messages = exc.Message;
            }

            return connection;
        }

        /// <summary>
        /// SELECT of the config's true bool properties, whose names are the WMI property names, FROM
        /// the class. For example, Name and ProcessId set give "SELECT Name, ProcessId FROM Win32_Process".
        /// </summary>
        public static string BuildWMIQueryFromConfig(object config, string wmiClass)
        {
            var selected = config.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(bool) && (bool)p.GetValue(config, null))
                .Select(p => p.Name);
            return "SELECT " + string.Join(", ", selected) + " FROM " + wmiClass;
        }

        /// <summary>
        /// Converts WMI date time CIM datetime to date time
        /// </summary>
        /// <param name="dtmDate">WMI CIM DateTime value</param>
        /// <param name="convertTimezone">if true converts to client time</param>
        public static DateTime WmiStringToDate(string dtmDate, bool convertTimezone)
        {
            string strDate;
            if (dtmDate.Substring(4, 1) == "0")
            {
                strDate = dtmDate.Substring(5, 1) + "/";
            }
            else
            {
                strDate = dtmDate.Substring(4, 2) + "/";
            }
            if (dtmDate.Substring(6, 1) == "0")
            {
                strDate += dtmDate.Substring(7, 1) + "/";
            }
            else
            {
                strDate += dtmDate.Substring(6, 2) + "/";
            }
            strDate += dtmDate.Substring(0, 4) + " " + dtmDate.Substring(8, 2) + ":" + dtmDate.Substring(10, 2) + ":" +
                       dtmDate.Substring(12, 2);

            var tempTime = Convert.ToDateTime(strDate, CultureInfo.InvariantCulture);
            DateTime dtDate = tempTime;
            if (convertTimezone)
            {
                dtDate = ConvertTimeZone(tempTime);
            }
            return dtDate;
        }

        public static DateTime ConvertTimeZone(DateTime date)
        {
            DateTime convertedDateTime = date;

            int yr = convertedDateTime.Year;
            int mnt = convertedDateTime.Month;
            int day = convertedDateTime.Day;
            int hr = convertedDateTime.Hour;
            int min = convertedDateTime.Minute;
            int sec = convertedDateTime.Second;
            // The Kind is forced to Utc, so ConvertTime accepts it with a UTC source whatever the
            // input Kind. Milliseconds are dropped.
            var newdate = new DateTime(yr, mnt, day, hr, min, sec, DateTimeKind.Utc);
            var src = TimeZoneInfo.Utc;
            // Find the local time zone
            var dest = TimeZoneInfo.Local;

            //Convert it to local time
            convertedDateTime = TimeZoneInfo.ConvertTime(newdate, src, dest);

            return convertedDateTime;
        }

        /// <summary>
        /// The file's description from its version resource, read over the path (such as
        /// \\machine\C$\Windows\explorer.exe); empty when the file cannot be read.
        /// </summary>
        public static string GetFileDescription(string uncPath)
        {
            try
            {
                return FileVersionInfo.GetVersionInfo(uncPath).FileDescription;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// The Windows product key of the machine, decoded from DigitalProductId in its registry
        /// (read through StdRegProv): bytes 52 to 66 are one base-24 number whose digits are the
        /// key's 25 characters. Empty when the value cannot be read.
        /// </summary>
        public static string GetWindowsKey(string machine)
        {
            const string digits = "BCDFGHJKMPQRTVWXY2346789";
            try
            {
                var registry = new ManagementClass(new ManagementScope("\\\\" + machine + "\\root\\default"), new ManagementPath("StdRegProv"), null);
                var inParams = registry.GetMethodParameters("GetBinaryValue");
                inParams["hDefKey"] = unchecked((uint)RegistryHive.LocalMachine);
                inParams["sSubKeyName"] = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
                inParams["sValueName"] = "DigitalProductId";
                var outParams = registry.InvokeMethod("GetBinaryValue", inParams, null);
                if (outParams == null || Convert.ToUInt32(outParams["ReturnValue"]) != 0)
                    return "";

                var id = (byte[])outParams["uValue"];
                var key = "";
                // Each pass divides the number by 24; the remainder is the next character from the end.
                for (var i = 0; i < 25; i++)
                {
                    var current = 0;
                    for (var j = 66; j >= 52; j--)
                    {
                        current = current * 256 + id[j];
                        id[j] = (byte)(current / 24);
                        current %= 24;
                    }
                    key = digits[current] + key;
                }
                for (var i = 20; i > 0; i -= 5)
                    key = key.Insert(i, "-");
                return key;
            }
            catch
            {
                return "";
            }
        }
    }
}
