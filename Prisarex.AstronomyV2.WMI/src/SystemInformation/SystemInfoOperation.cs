/*
 * Turns raw WMI values into display data: a numeric domain role into a label, the objects from a
 * caller-built searcher into one ComputerSystemInfo, and a software licensing query into status
 * text that can span several lines. The methods are independent and keep no state. GetDomainRole
 * can label the DomainRole integer that GetComputerSystemInfo stores. Both query methods swallow
 * exceptions and fall back to a default result.
 */
using System;
using System.Management;
using Prisarex.AstronomyV2.WMI.Hardware;

namespace Prisarex.AstronomyV2.WMI.SystemInformation
{
    public static class SystemInfoOperation
    {
        /// <summary>
        /// Maps 0 through 5 to a label, and any other value, negatives included, to "Unknown".
        /// Example: 3 gives "Member Server" and 6 gives "Unknown".
        /// </summary>
        public static string GetDomainRole(int role)
        {
            string domainRole = "Unknown";
            switch (role)
            {
                case 0:
                    domainRole = "Standalone Workstation";
                    break;
                case 1:
                    domainRole = "Member Workstation";
                    break;
                case 2:
                    domainRole = "Standalone Server";
                    break;
                case 3:
                    domainRole = "Member Server";
                    break;
                case 4:
                    domainRole = "Backup Domain Controller";
                    break;
                case 5:
                    domainRole = "Primary Domain Controller";
                    break;
                default:
                    break;
            }
            return domainRole;
        }

        /// <summary>
        /// Fills one ComputerSystemInfo from every object the searcher returns. With several
        /// objects, each non-null property of a later object overwrites the earlier value. With no
        /// objects, or a failure before the first one, the record comes back with nothing set.
        /// </summary>
        public static ComputerSystemInfo GetComputerSystemInfo(ManagementObjectSearcher searcher)
        {
            ComputerSystemInfo result = new ComputerSystemInfo();
            try
            {
                foreach (ManagementBaseObject wmiObject in searcher.Get())
                {
                    if (wmiObject["DNSHostName"] != null)
                    {
                        result.DnsHostName = wmiObject["DNSHostName"].ToString();
                    }
                    if (wmiObject["Domain"] != null)
                    {
                        result.Domain = wmiObject["Domain"].ToString();
                    }
                    if (wmiObject["DomainRole"] != null)
                    {
                        // DomainRole is stored as an int so it can be passed to GetDomainRole to
                        // get a label.
                        result.DomainRole = Convert.ToInt32(wmiObject["DomainRole"]);
                    }
                    if (wmiObject["Manufacturer"] != null)
                    {
                        result.Manufacturer = wmiObject["Manufacturer"].ToString();
                    }
                    if (wmiObject["Model"] != null)
                    {
                        result.Model = wmiObject["Model"].ToString();
                    }
                    if (wmiObject["SystemType"] != null)
                    {
                        result.SystemType = wmiObject["SystemType"].ToString();
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Queries SoftwareLicensingProduct rows that have a partial product key for one
        /// application ID and describes their license status as text. The default text is returned
        /// when no row matches or when the query fails before any row is read. When several rows
        /// match, each one overwrites result, so the last row's text is returned.
        /// </summary>
        public static string GetLicensingInfo(ManagementScope managementScope)
        {
            string result = "Information Unavailable";

            WqlObjectQuery wqlQuery = new WqlObjectQuery("SELECT LicenseStatus, GracePeriodRemaining FROM SoftwareLicensingProduct WHERE (PartialProductKey <> NULL) AND (ApplicationId='55c92734-d682-4d71-983e-d6ec3f16059f')");   // Service license
            
            // From KB2735365, the KMS service license ID
            //http://support.microsoft.com/kb/2735365/en-us       
            // 55c92734-d682-4d71-983e-d6ec3f16059f - Enterprise /  Enterprise N / Business / Professional/ Ultimate types on Vista/7/8 /  /  Standard / Datacenter on Server 2008/2012, including R2    : Microsoft - Office Software Protection Platform

            using (ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher(managementScope, wqlQuery))
            {
                // The try sits inside the using block, so the searcher is disposed whether the
                // query succeeds or throws. A failure while reading a row leaves result as the
                // previous row set it.
                try
                {
                    foreach (ManagementBaseObject wmiObj in wmiSearcher.Get())
                    {
                        int status = Convert.ToInt32(wmiObj["LicenseStatus"]);
                        int graceMinRemained = Convert.ToInt32(wmiObj["GracePeriodRemaining"]);
                        // Grace time is read in minutes and turned into whole days by integer
                        // division by 1440, which truncates: 2000 minutes gives 1 day and 1439
                        // gives 0.
                        int graceDayRemained = graceMinRemained / (60 * 24);
                        switch (status)
                        {
                            case 0:
                                result = "Unlicensed";
                                break;
                            case 1:
                                result = "Licensed";
                                // A licensed product gets the expiration line only when time
                                // remains, so 0 minutes leaves just "Licensed".
                                if (graceMinRemained > 0)
                                {
                                    string msg = string.Format("Activation expiration: {0} minute(s) ({1} day(s))", graceMinRemained, graceDayRemained);
                                    // Lines are joined with a bare \n, so the result is a single
                                    // string meant for a multi-line display.
                                    result = result + "\n" + msg;
                                }
                                break;
                            case 2:
                                result = "Initial grace period";
                                string msg2 = string.Format("Time remaining: {0} minute(s) ({1} day(s))", graceMinRemained, graceDayRemained);
                                result = result + "\n" + msg2;
                                break;
                            case 3:
                                result = "Additional grace period (KMS license expired or hardware out of tolerance)";
                                string msg3 = string.Format("Time remaining: {0} minute(s) ({1} day(s))", graceMinRemained, graceDayRemained);
                                result = result + "\n" + msg3;
                                break;
                            case 4:
                                result = "Non-genuine grace period.";
                                string msg4 = string.Format("Time remaining: {0} minute(s) ({1} day(s))", graceMinRemained, graceDayRemained);
                                result = result + "\n" + msg4;
                                break;
                            case 5:
                                result = "Notification";
                                // The GracePeriodRemaining value is read again as unsigned so that
                                // it can be compared with the 32-bit hex codes below and printed
                                // in hex.
                                uint reason = Convert.ToUInt32(wmiObj["GracePeriodRemaining"]);
                                string msg5;
                                switch (reason)
                                {
                                    // Two codes get a named reason. Any other value is printed in
                                    // hex with no description; for example, the X format turns 255
                                    // into "FF".
                                    case 0xC004F009:
                                        msg5 = string.Format("Notification Reason: 0x{0:X} (grace time expired).", reason);
                                    break;
                                case 0xC004F200:
                                        msg5 = string.Format("Notification Reason: 0x{0:X} (non-genuine).",reason);
                                    break;
                                default:
                                        msg5 = string.Format("Notification Reason: 0x{0:X}.", reason);
                                        break;
                                }
                                result = result + "\n" + msg5;
                                break;
                            case 6:
                                result = "Extended grace period";
                                string msg6 = string.Format("Time remaining: {0} minute(s) ({1} day(s))", graceMinRemained, graceDayRemained);
                                result = result + "\n" + msg6;
                                break;

                            // Any status outside 0 through 6 gives "Unknown" and replaces whatever
                            // an earlier row produced.
                            default:
                                result = "Unknown";
                                break;
                        }
                    }

                }
                catch
                {
                }
            }
            return result;
        }
    }
}
