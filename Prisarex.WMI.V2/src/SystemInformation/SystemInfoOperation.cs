/*
 * Reads the Windows licensing state over WMI and turns it into a display string. One query selects
 * LicenseStatus and GracePeriodRemaining for licensing products that have a partial product key
 * and the given application id. Each returned object is mapped by status code to a label, and some
 * codes append a remaining-time line or a notification reason. The text built from the last object
 * is returned.
 */
using System;
using System.Management;
using Prisarex.Models.V2.SystemInformation;

namespace Prisarex.WMI.V2.SystemInformation
{
    /// <summary>
    /// This class is used to retrieve system information such as the license status.
    /// </summary>
    public static class SystemInfoOperation
    {
        /// <summary>
        /// Method to obtain license status on Windows 7 and servers.
        /// </summary>
        /// <param name="managementScope">The ManagementScope instance we are using.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public static string GetLicensingInfo(ManagementScope managementScope)
        {
            // Returned unchanged when the query yields no objects.
            var licenseInfo = "Information Unavailable";

            const string query = "SELECT LicenseStatus, GracePeriodRemaining FROM SoftwareLicensingProduct WHERE (PartialProductKey <> NULL) AND (ApplicationId='55c92734-d682-4d71-983e-d6ec3f16059f')";
            var objectQuery = new ObjectQuery(query);
            using var searcher = new ManagementObjectSearcher(managementScope, objectQuery);
            using var objects = searcher.Get();
            // Each object overwrites licenseInfo rather than appending to it, so with several
            // matching products only the last one's text is returned.
            foreach (var o in objects)
            {
                var mo = (ManagementObject)o;
                // Convert.ToInt32 turns a null property into 0, which the switch reports as
                // Unlicensed.
                var licenseStatus = Convert.ToInt32(mo.GetPropertyValue("LicenseStatus"));
                var gracePeriodRemaining = Convert.ToInt64(mo.GetPropertyValue("GracePeriodRemaining"));
                // GracePeriodRemaining is in minutes and 1440 is the number of minutes in a day;
                // integer division truncates, so 4320 gives 3 days and 1439 gives 0.
                var gracePeriodRemainingDays = (gracePeriodRemaining / 1440);

                switch (licenseStatus)
                {
                    case 0:

                        licenseInfo = "Unlicensed";

                        break;
                    case 1:

                        licenseInfo = "Licensed";

                        // Grace period remaining is set for KMS and MAK product keys.
                        // MAK will typically report gracePeriodRemaining=0.
                        if (gracePeriodRemaining > 0)
                        {
                            // For example, 2880 minutes gives "Activation expiration: 2880
                            // minute(s) (2 day(s))" on a second line after Licensed.
                            var line = $"Activation expiration: {gracePeriodRemaining} minute(s) ({gracePeriodRemainingDays} " + "day(s))";
                            licenseInfo = licenseInfo + "\n" + line;
                        }

                        break;
                    case 2:

                        licenseInfo = "Initial grace period";
                        // Unlike status 1, the grace states 2, 3, 4 and 6 append the remaining
                        // time even when it is zero.
                        var t1 = $"Time remaining: {gracePeriodRemaining} minute(s) " + $"({gracePeriodRemainingDays} day(s))";
                        licenseInfo = licenseInfo + "\n" + t1;

                        break;
                    case 3:

                        licenseInfo = "Additional grace period (KMS license expired or hardware out of tolerance)";
                        var t2 = $"Time remaining: {gracePeriodRemaining} minute(s) " + $"({gracePeriodRemainingDays} day(s))";
                        licenseInfo = licenseInfo + "\n" + t2;

                        break;
                    case 4:

                        licenseInfo = "Non-genuine grace period.";
                        var t3 = $"Time remaining: {gracePeriodRemaining} minute(s) " + $"({gracePeriodRemainingDays} day(s))";
                        licenseInfo = licenseInfo + "\n" + t3;

                        break;
                    case 5:

                        licenseInfo = "Notification";
                        var notificationreason = string.Empty;
                        // For status 5 the same GracePeriodRemaining value is read again as an
                        // unsigned code; if it does not parse as a uint, the value stays 0 and the
                        // reason reads 0x0.
                        uint.TryParse(mo.GetPropertyValue("GracePeriodRemaining").ToString(), out var notificationreasonvalue);
                        switch (notificationreasonvalue)
                        {
                            case 0xC004F009:
                                notificationreason = $"Notification Reason: 0x{notificationreasonvalue:X} " + "(grace time expired).";
                                break;
                            case 0xC004F200:
                                notificationreason = $"Notification Reason: 0x{notificationreasonvalue:X} " + "(non-genuine).";
                                break;
                            default:
                                // Codes other than the two named above are shown in hex with no
                                // description; for example, 255 gives 0xFF.
                                notificationreason = $"Notification Reason: 0x{notificationreasonvalue:X}.";
                                break;
                        }

                        licenseInfo = licenseInfo + "\n" + notificationreason;

                        break;
                    case 6:

                        licenseInfo = "Extended grace period";
                        var t5 = $"Time remaining: {gracePeriodRemaining} minute(s) " + $"({gracePeriodRemainingDays} day(s))";
                        licenseInfo = licenseInfo + "\n" + t5;

                        break;
                    default:

                        // Status values outside 0 to 6 add no time or reason line.
                        licenseInfo = "Unknown";

                        break;
                }
            }

            // Query failures are not caught here, so they reach the caller.
            return licenseInfo;
        }
    }
}
