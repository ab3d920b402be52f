/*
 * Stores and reads licence data for one product version as encrypted binary values under a
 * local-machine registry key, and checks name, company and serial through the key manager.
 * RegisterUser validates the details and writes Charlie, Delta and Epsilon. SetRegistration reads
 * them back once the EULA counts as accepted. The EULA state lives in Alpha, the processor-derived
 * machine key, and Beta, the first-access time. Only ResetRegistrationData writes these two, and
 * it is reached from SetRegistration when Beta is empty. Every value is encrypted with the
 * caller's passcode, so reads must use the same passcode as the writes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Text;
using Microsoft.Win32;
using Prisarex.AstronomyV2.UI.Controls.Main.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI.Hardware;
using Prisarex.Extensions;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Controllers
{
    /// <summary>
    /// Register Astronomy and obtain registration information.
    /// </summary>
    public static class RegistrationController
    {
        #region Manage Registration

        /// <summary>
        /// Returns true whenever the details validate, even when the version key could not be
        /// opened and nothing was written.
        /// </summary>
        public static bool RegisterUser(string passcode, string versionNumber, string name, string company, string serial)
        {
            var reg = ValidateRegistrationInformation(name, company, serial);
            if (reg != null)
            {
                var verKey = GetVersionKey(versionNumber);
                if (verKey != null)
                {
                    EncryptAndAddToRegistry(verKey, passcode, "Charlie", name);
                    EncryptAndAddToRegistry(verKey, passcode, "Delta", company);
                    EncryptAndAddToRegistry(verKey, passcode, "Epsilon", serial);
                }
            }
            var retval = (reg != null);
            return retval;
        }

        /// <summary>
        /// True only when the stored Alpha decrypts to this machine's key and Beta is non-empty. A
        /// missing or undecryptable Alpha reads as an empty string and fails the comparison.
        /// </summary>
        public static bool AcceptedEULA(string passcode, string versionNumber)
        {
            var retval = false;

            var machineKey = GenerateMachineKeyToken(passcode);
            var verKey = GetVersionKey(versionNumber);
            if (verKey != null)
            {
                var registeredMachineKey = RetrieveAndDecryptToString(verKey, passcode, "Alpha");
                if (machineKey.Equals(registeredMachineKey))
                {
                    var time = RetrieveAndDecryptToString(verKey, passcode, "Beta");
                    if (!string.IsNullOrEmpty(time))
                    {
                        retval = true;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns null when the version key is unavailable or the EULA is neither stored as
        /// accepted nor passed in as accepted. Otherwise it returns the stored registration, or an
        /// empty RegistrationInfo if that fails validation, with the machine key and first-access
        /// date filled in.
        /// </summary>
        public static RegistrationInfo SetRegistration(string passcode, string versionNumber, bool isAccepted = false)
        {
            RegistrationInfo retval = null;

            var machineKey = GenerateMachineKeyToken(passcode);
            var verKey = GetVersionKey(versionNumber);
            if (verKey != null)
            {
                // Passing isAccepted on a machine with no Beta value is what first records Alpha
                // and Beta; after that, AcceptedEULA can succeed on its own.
                Action<RegistrationInfo> onAccepted = reg =>
                {
                    var registeredMachineKey = RetrieveAndDecryptToString(verKey, passcode, "Beta");
                    if (string.IsNullOrEmpty(registeredMachineKey))
                    {
                        ResetRegistrationData(verKey, passcode, machineKey);
                        registeredMachineKey = RetrieveAndDecryptToString(verKey, passcode, "Beta");
                    }
                    DateTime dt;
                    // A failed parse leaves dt at DateTime.MinValue rather than throwing. The
                    // timestamp is written in the invariant culture, so it parses back under any
                    // user locale.
                    DateTime.TryParse(registeredMachineKey, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
                    reg.FirstAccessDate = dt;
                    reg.MachineKey = machineKey;
                };

                if (AcceptedEULA(passcode, versionNumber) || isAccepted)
                {
                    var name = RetrieveAndDecryptToString(verKey, passcode, "Charlie");
                    var company = RetrieveAndDecryptToString(verKey, passcode, "Delta");
                    var serial = RetrieveAndDecryptToString(verKey, passcode, "Epsilon");
                    retval = ValidateRegistrationInformation(name, company, serial) ?? new RegistrationInfo();
                    onAccepted(retval);
                }
            }
            return retval;
        }

        private static RegistrationInfo ValidateRegistrationInformation(string name, string company, string serial)
        {
            RegistrationInfo retval = null;
            // A non-null result from the key manager is the only test of validity. The returned
            // object carries the caller's inputs, not data from that result.
            var keyManager = new AstronomyVersion2KeyManager.Manager();
            var info = keyManager.GetRegistrationInfo(name, company, serial);

            if (info != null)
                retval = new RegistrationInfo { Name = name, Company = company, Serial = serial };

            return retval;
        }

        #endregion

        #region Registry Management

        private static void EncryptAndAddToRegistry(RegistryKey regKey, string passcode, string name, string value)
        {
            // The encrypted string is stored as its ASCII bytes in a binary value, which
            // RetrieveAndDecryptToString reverses.
            var bytesValue = new ASCIIEncoding().GetBytes(EncryptionHelper.EncryptString(value, passcode));
            regKey.SetValue(name, bytesValue, RegistryValueKind.Binary);
        }

        private static string RetrieveAndDecryptToString(RegistryKey regKey, string passcode, string name)
        {
            var retval = "";
            // Any failure yields an empty string instead of an exception. This includes a missing
            // value (the null cast makes GetString throw), a non-binary value, or an exception
            // from decryption.
            try
            {
                var value = regKey.GetValue(name);
                var strValue = Encoding.ASCII.GetString((byte[])value);
                retval = EncryptionHelper.DecryptString(strValue, passcode);
            }
            catch { }

            return retval;
        }

        /// <summary>
        /// Opens or creates HKLM\SOFTWARE\PrisarexSystems\Astronomy\&lt;version&gt; with write
        /// access, so the process needs write rights to HKLM.
        /// </summary>
        private static RegistryKey GetVersionKey(string versionNumber)
        {
            RegistryKey retval = null;
            var hkcu = Registry.LocalMachine.OpenSubKey(@"SOFTWARE", true);
            if (hkcu != null)
            {
               var prisarex = hkcu.OpenSubKey("PrisarexSystems", true) ?? hkcu.CreateSubKey("PrisarexSystems");
                var sacs = prisarex.OpenSubKey("Astronomy", true) ?? prisarex.CreateSubKey("Astronomy");
                retval = sacs.OpenSubKey(versionNumber, true) ?? sacs.CreateSubKey(versionNumber);
            }
            return retval;
        }

        #endregion

        #region Helpers

        private static string GenerateMachineKeyToken(string passcode)
        {
            // If no processor entry is returned, the token falls back to the passcode itself.
            var retval = passcode;
            var proc = new ProcessorInfoCollection(new ManagementScope(@"\\.\root\cimv2"), 0);
            proc.Refresh();
            if (proc.Data.Any())
            {
                var processor = proc.Data[0];
                // Only the first processor is used, and its fields are concatenated without
                // separators.
                retval = processor.Architecture + processor.Manufacturer + processor.Name + processor.ProcessorID + processor.SocketDesignation;
            }
            proc.Dispose();
            return retval;
        }

        private static void ResetRegistrationData(RegistryKey versionKey, string passcode, string machineKey)
        {
            // Only subkeys are removed; named values such as Charlie, Delta and Epsilon stay in
            // place. DeleteSubKey throws if a subkey has children of its own.
            foreach (var subKeyName in versionKey.GetSubKeyNames())
            {
                versionKey.DeleteSubKey(subKeyName);
            }
            EncryptAndAddToRegistry(versionKey, passcode, "Alpha", machineKey);
            // Beta gets the current local time in invariant format, which later becomes
            // FirstAccessDate.
            EncryptAndAddToRegistry(versionKey, passcode, "Beta", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

    }
}
