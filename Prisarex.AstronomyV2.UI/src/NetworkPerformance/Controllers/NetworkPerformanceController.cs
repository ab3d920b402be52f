/*
 * Turns network adapter data, given as numbers and string arrays, into display text and icon
 * styles. Status codes become a sentence-cased description paired with a service icon, and speeds
 * become a short rate string. Address, mask and gateway arrays are paired by index into one line
 * per IPv4 entry, with each mask reduced to a prefix length by GetBytesFromSubnetMask, while DNS
 * arrays are joined by newlines. GetIPAndDns resolves a machine's address and DNS name, using the
 * management scope only for remote machines.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Management;
using Prisarex.AstronomyV2.UI.Helpers;
using Enums = Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Enums;
using Prisarex.AstronomyV2.WMI.Hardware;


namespace Prisarex.AstronomyV2.UI.Controls.NetworkPerformance.Controllers
{
    public static class NetworkPerformanceController
    {

        static public Tuple<string, Style> GetNetConnectionStatusInfo(int id)
        {

            //build icon
            Style iconDisabled = Application.Current.FindResource("IconService_Disabled") as Style;
            Style iconStopped = Application.Current.FindResource("IconService_Stopped") as Style;
            Style iconOk = Application.Current.FindResource("IconService_OK") as Style;

            var icon = iconDisabled;

            // Codes 2 and 9 get the OK icon; 0, 3, 6, 7, 10, 11 and 12 get the stopped icon; 1, 4,
            // 5 and 8 get the disabled icon.
            switch (id)
            {
                case 0:
                    icon = iconStopped;
                    break;
                case 1:
                    icon = iconDisabled;
                    break;
                case 2:
                    icon = iconOk;
                    break;
                case 3:
                    icon = iconStopped;
                    break;
                case 4:
                    icon = iconDisabled;
                    break;
                case 5:
                    icon = iconDisabled;
                    break;
                case 6:
                    icon = iconStopped;
                    break;
                case 7:
                    icon = iconStopped;
                    break;
                case 8:
                    icon = iconDisabled;
                    break;
                case 9:
                    icon = iconOk;
                    break;
                case 10:
                    icon = iconStopped;
                    break;
                case 11:
                    icon = iconStopped;
                    break;
                case 12:
                    icon = iconStopped;
                    break;
            }

            // The text is the name of the matching NetworkStatus member, split into a sentence. An
            // id with no member prints as its digits, because an undefined enum value's ToString
            // gives the number.
            string desc = ((Enums.NetworkStatus)id).ToString().ConvertPascalCaseToSentence();

            var tuple = new Tuple<string, Style>(desc, icon);
            return tuple;
        }


        static public string FormatSpeed(Int64 speed)
        {

            string rtnVal = "";

            // The unit is chosen by the count of decimal digits, with 1000-based divisors:
            // 1,500,000,000 has 10 digits and gives "1.5 Gb/s", 54,000,000 has 8 and gives "54.0
            // Mb/s", and anything under 1000, zero included, gives "(none)". The decimal separator
            // follows the current culture.
            if (speed.ToString().Length >= 10) //Gb
            {
                var gb = speed / 1000000000.0;
                rtnVal = gb.ToString("0.0") + " Gb/s";
            }
            else if (speed.ToString().Length >= 7) //Mb
            {
                var mb = speed / 1000000.0;
                rtnVal = mb.ToString("0.0") + " Mb/s";
            }
            else if (speed.ToString().Length >= 4) //Kb
            {
                rtnVal = (speed / 1000.0).ToString("0.0") + " Kb/s";
            }
            else //none
            {
                rtnVal = "(none)";
            }

            return rtnVal;
        }


        static public List<string> AssembleIPv4InformationList(string[] ip, string[] subnet, string[] gateway = null)
        {
            var list = new List<string>();

            if (ip != null && subnet != null)
            {
                // The result is empty if ip or subnet is null. The loop reads subnet[i] at the
                // same index as ip, so subnet needs at least as many entries as ip.
                for (int i = 0; i < ip.Length; i++)
                {
                    // Entries containing a colon are treated as IPv6 and skipped, so their masks
                    // are never parsed.
                    if (ip[i].IndexOf(":", StringComparison.Ordinal) == -1) //not an ip v6
                    {
                        //format: ip address | subnet mask / networks bytes | gateway
                        var ipString = ip[i] + " / " + GetBytesFromSubnetMask(subnet[i]);

                        // A gateway is appended only when gateway is not null, has an entry at
                        // this index and that entry is non-empty. A line therefore reads "address
                        // / prefix" or "address / prefix / gateway".
                        if (gateway != null)
                            if (gateway.Length > i)
                                if (!string.IsNullOrEmpty(gateway[i]))
                                    ipString = ipString + " / " + gateway[i];

                        list.Add(ipString);

                    }
                }
            }

            return list;
        }



        static public string AssembleDnsServerList(string[] dns)
        {
            string rtnVal = "";

            if (dns != null)
            {
                // Each server goes on its own line with no newline after the last one. A null or
                // empty array gives an empty string, and AssembleDnsSuffixSearchOrderList follows
                // the same rule.
                for (int i = 0; i < dns.Length; i++)
                {
                    rtnVal = rtnVal + dns[i];
                    if (i < (dns.Length - 1))
                    {
                        rtnVal = rtnVal + "\n";
                    }
                }
            }
            return rtnVal;
        }

        static public string AssembleDnsSuffixSearchOrderList(string[] suffixes)
        {
            string rtnVal = "";

            if (suffixes != null)
            {
                for (int i = 0; i < suffixes.Length; i++)
                {
                    rtnVal = rtnVal + suffixes[i];
                    if (i < (suffixes.Length - 1))
                    {
                        rtnVal = rtnVal + "\n";
                    }
                }
            }

            return rtnVal;
        }

        static public List<string> GetIPAndDns(string machine, ManagementScope ms)
        {
            // Slot 0 holds the address and slot 1 the DNS name. Both start empty, so callers get
            // strings even when the lookups fail.
            var list = new List<string>() { "", "" }; //preinit ip and dns so they dont return null

            //we can use wmi query to remote machine only using comp system class
            if (machine != "localhost" && machine != System.Environment.MachineName)
            {

                // The check above is an ordinal, case-sensitive match against "localhost" and this
                // computer's name. Any other name, including the local name in different casing,
                // takes this remote path.
                using (ComputerSystemInfoCollection computerSystemInfoCollection = new ComputerSystemInfoCollection(ms))
                {

                    // Any exception is swallowed. A failed lookup leaves empty strings, or a
                    // filled address with an empty name if only the WMI step failed. The first
                    // address returned by DNS is used.
                    try
                    {
                        //get ip
                        list[0] = System.Net.Dns.GetHostAddresses(machine)[0].ToString();

                        //get dns
                        computerSystemInfoCollection.Refresh();
                        var data = computerSystemInfoCollection.Data[0];
                        list[1] = data.DnsHostName + "." + data.Domain;

                    }

                    catch
                    {
                    }
                }


            }

            else //local host so use loopback IP and name
            {
                list[0] = "127.0.0.1";
                list[1] = "localhost";
            }

            return list;
        }


        static public int GetBytesFromSubnetMask(string mask)
        {
            int output = 0;
            foreach (string chunk in mask.Split('.'))
            {
                byte q = byte.Parse(chunk);
                // Shifting right until the byte is zero adds each low bit once, so 240 adds 0, 0,
                // 0, 0, 1, 1, 1, 1.
                for (; q != 0x0; q >>= 1)
                {
                    output += (q & 0x1);
                }
            }

            return output;
        }




    }
}
