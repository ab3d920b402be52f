/*
 * Reads registry keys and values on a local or remote machine, either through the WMI StdRegProv
 * class or through the .NET remote registry API. GetRegistryValueList lists the value names and
 * types under a key, then calls GetRegistryValue once per value. GetRegistryValue picks the
 * StdRegProv getter that matches the type and turns its answer into a string. The WMI methods use
 * the caller's ManagementScope only for its connection options and build a fresh root\default
 * scope from the computer name on every call. GetRegistryValueNoAuth skips WMI and returns the raw
 * value object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.Management;
using System.Xml.Serialization;
using System.Security.Principal;

namespace Prisarex.AstronomyV2.WMI.Registry
{
    /// <summary>
    /// Static helpers that keep no state between calls; each WMI call builds its own scope and
    /// StdRegProv class object.
    /// </summary>
    public class RegistryOperation
    {
        /// <summary>
        /// Gets a list of all the subkeys under a specific registry key
        /// </summary>
        /// <param name="registryRoot">
        /// RegistryHive.ClassesRoot = 2147483648,
        /// RegistryHive.CurrentUser = 2147483649,
        /// RegistryHive.LocalMachine = 2147483650,
        /// RegistryHive.Users = 2147483651,
        /// RegistryHive.CurrentConfig = 2147483653,
        /// </param>
        public static string[] GetRegistrySubKeyList(RegistryHive registryRoot, string regpath, string computername, ManagementScope managementScope)
        {
            // Only managementScope.Options (credentials, impersonation and similar settings) is
            // reused; the path is rebuilt as \\computername\root\default, the namespace this code
            // reads StdRegProv from, whatever namespace the caller's scope points at.
            ManagementScope msreg = new ManagementScope("\\\\" + computername + "\\root\\default", managementScope.Options);
            ManagementPath path = new ManagementPath("StdRegProv");
            ManagementClass registry = new ManagementClass(msreg, path, null);

            string[] subkeyNames = null;
            try
            {
                //Get a list of all subkeys
                ManagementBaseObject inParams = registry.GetMethodParameters("GetStringValue");
                // RegistryHive stores the predefined keys as negative ints, and the unchecked cast
                // reinterprets the bits: LocalMachine (-2147483646) becomes 2147483650, the
                // hDefKey number listed above.
                inParams["hDefKey"] = unchecked((uint)registryRoot);
                inParams["sSubKeyName"] = regpath;
                // EnumKey puts the immediate subkey names of regpath in sNames; a ReturnValue of 0
                // means success, and any other number is an error code.
                ManagementBaseObject outParams = registry.InvokeMethod("EnumKey", inParams, null);

                // On a null result or a non-zero code, subkeyNames stays null. Null is also what
                // the as-cast gives when sNames is null.
                if (outParams != null && System.Convert.ToUInt32(outParams["ReturnValue"]) == 0)
                {
                    subkeyNames = outParams["sNames"] as string[];
                }
            }
            catch (Exception exc)
            {
                if (subkeyNames != null)
                {
                    subkeyNames[0] = exc.ToString();
                }
            }

            // Returns either the name array or null; this method never builds an empty array
            // itself.
            return subkeyNames;
        }

        /// <summary>
        /// Gets a list of all the values associated with the specifed registry key
        /// </summary>
        public static List<string[]> GetRegistryValueList(RegistryHive registryRoot, string regpath, string computername, ManagementScope managementScope)
        {
            ManagementScope msreg = new ManagementScope("\\\\" + computername + "\\root\\default", managementScope.Options);
            ManagementPath path = new ManagementPath("StdRegProv");
            ManagementClass registry = new ManagementClass(msreg, path, null);
            // Starts empty, so every failure path returns a list, possibly partial, rather than
            // null. Failure paths are an error code, missing names or types, or an exception
            // partway through.
            List<string[]> valueList = new List<string[]>();
            try
            {
                //Get a list of all values
                ManagementBaseObject inParams = registry.GetMethodParameters("GetStringValue");
                inParams["hDefKey"] = unchecked((uint)registryRoot);
                inParams["sSubKeyName"] = regpath;
                // EnumValues returns parallel arrays: sNames holds the value names and Types holds
                // each value's registry type number, with index i of one matching index i of the
                // other.
                ManagementBaseObject outParams = registry.InvokeMethod("EnumValues", inParams, null);

                if ((outParams != null) && (Convert.ToUInt32(outParams["ReturnValue"]) == 0))
                {
                    string[] valueNames = outParams["sNames"] as string[];
                    int[] valueTypes = outParams["Types"] as int[];

                    if (valueNames != null)
                    {
                        for (int i = 0; i < valueNames.Length; i++)
                        {
                            // Without the Types array nothing is added, because the type decides
                            // which getter GetRegistryValue calls.
                            if (valueTypes != null)
                            {
                                // msreg is passed only so GetRegistryValue can copy its Options,
                                // and that method builds yet another scope per value. Any
                                // exception it throws lands in the catch below, ending the loop
                                // with the values gathered so far.
                                string data = GetRegistryValue(computername, msreg, registryRoot,
                                    regpath, valueNames[i], (Enums.RegType)valueTypes[i]);

                                // Each entry is a two-element array: [0] is the value name and [1]
                                // is the data as text or the "Error retrieving value" marker.
                                valueList.Add(new string[] { valueNames[i], data });
                            }
                        }
                    }
                }
            }
            catch
            { }

            return valueList;
        }

        /// <summary>
        /// Reads a specified registry key
        /// </summary>
        public static string GetRegistryValue(string computername, ManagementScope managementScope, RegistryHive registryRoot, string sSubKeyName, string sValueName, Enums.RegType regKeyType)
        {
            // Stays empty when regKeyType matches none of the five cases, since the switch has no
            // default.
            string result = "";
            ManagementScope msreg = new ManagementScope("\\\\" + computername + "\\root\\default", managementScope.Options);
            ManagementPath path = new ManagementPath("StdRegProv");
            ManagementClass registry = new ManagementClass(msreg, path, null);

            ManagementBaseObject inParams = registry.GetMethodParameters("GetStringValue");
            inParams["hDefKey"] = unchecked((uint)registryRoot);
            inParams["sSubKeyName"] = sSubKeyName;
            // hDefKey, sSubKeyName and sValueName are the inputs every getter below reads, so this
            // one parameter object serves each case.
            inParams["sValueName"] = sValueName;

            switch (regKeyType)
            {
                case Enums.RegType.RegSz:
                    ManagementBaseObject objValueSz = registry.InvokeMethod("GetStringValue", inParams, null);
                    // A successful call reports the data in sValue. A null result or a non-zero
                    // ReturnValue becomes the literal text "Error retrieving value", which callers
                    // cannot tell apart from a value that holds that text.
                    result = (objValueSz != null && System.Convert.ToUInt32(objValueSz["ReturnValue"]) == 0 ? objValueSz["sValue"].ToString() : "Error retrieving value");
                    break;

                case Enums.RegType.RegExpandSz:
                    // GetExpandedStringValue returns the string with its environment-variable
                    // references expanded.
                    ManagementBaseObject objValueExpSz = registry.InvokeMethod("GetExpandedStringValue", inParams, null);
                    result = (objValueExpSz != null && System.Convert.ToUInt32(objValueExpSz["ReturnValue"]) == 0 ? objValueExpSz["sValue"].ToString() : "Error retrieving value");
                    break;

                case Enums.RegType.RegMultiSz:
                    ManagementBaseObject objValueMuliSz = registry.InvokeMethod("GetMultiStringValue", inParams, null);
                    // Multi-string data is flattened with ", ", so {"alpha", "beta"} becomes
                    // "alpha, beta". An element that itself contains ", " cannot be split back
                    // out.
                    result = (objValueMuliSz != null && System.Convert.ToUInt32(objValueMuliSz["ReturnValue"]) == 0 ? string.Join(", ", (string[])objValueMuliSz["sValue"]) : "Error retrieving value");
                    break;

                case Enums.RegType.RegDword:
                    ManagementBaseObject objValueDword = registry.InvokeMethod("GetDWORDValue", inParams, null);
                    // uValue is rendered in decimal, so a DWORD of 0x10 becomes "16".
                    result = (objValueDword != null && System.Convert.ToUInt32(objValueDword["ReturnValue"]) == 0 ? objValueDword["uValue"].ToString() : "Error retrieving value");
                    break;

                case Enums.RegType.RegBinary:
                    ManagementBaseObject objValueBinary = registry.InvokeMethod("GetBinaryValue", inParams, null);
                    if (objValueBinary != null && (uint)objValueBinary["ReturnValue"] == 0)
                    {
                        byte[] val = objValueBinary["uValue"] as byte[];
                        ASCIIEncoding enc = new ASCIIEncoding();

                        if (val != null)
                        {
                            // Each byte is decoded as one ASCII character, and bytes above 127
                            // come out as '?', so {72, 105, 200} yields "Hi?". A successful call
                            // with no byte array leaves result as "".
                            result = enc.GetString(val);
                        }
                    }
                    else
                    {
                        result = "Error retrieving value";
                    }
                    break;
            }

            // Exceptions from InvokeMethod are not caught here and reach the caller.
            return result;
        }

        /// <summary>
        /// Reads the same data through RegistryKey.OpenRemoteBaseKey instead of WMI, so no
        /// ManagementScope or explicit credentials are involved. Access runs under the current
        /// process identity.
        /// </summary>
        public static object GetRegistryValueNoAuth(string computername, RegistryHive registryRoot, string sSubKeyName, string sValueName, Enums.RegType regKeyType)
        {
            // Returned unchanged as an empty string when the subkey does not exist or regKeyType
            // matches no case.
            object result = "";

            // All five cases run the same code; the type only decides whether a read happens at
            // all.
            switch (regKeyType)
            {
                case Enums.RegType.RegSz:
                    var rk = RegistryKey.OpenRemoteBaseKey(registryRoot, computername);
                    var sk = rk.OpenSubKey(sSubKeyName);
                    if (sk != null)
                    {
                        // GetValue returns the value in its native .NET type (string, string[],
                        // int or byte[]), or null when sValueName does not exist under the subkey.
                        result = sk.GetValue(sValueName);
                    }
                    break;

                case Enums.RegType.RegExpandSz:
                    rk = RegistryKey.OpenRemoteBaseKey(registryRoot, computername);
                    sk = rk.OpenSubKey(sSubKeyName);
                    if (sk != null)
                    {
                        result = sk.GetValue(sValueName);
                    }
                    break;

                case Enums.RegType.RegMultiSz:
                    rk = RegistryKey.OpenRemoteBaseKey(registryRoot, computername);
                    sk = rk.OpenSubKey(sSubKeyName);
                    if (sk != null)
                    {
                        result = sk.GetValue(sValueName);
                    }
                    break;

                case Enums.RegType.RegDword:
                    rk = RegistryKey.OpenRemoteBaseKey(registryRoot, computername);
                    sk = rk.OpenSubKey(sSubKeyName);
                    if (sk != null)
                    {
                        result = sk.GetValue(sValueName);
                    }
                    break;
                case Enums.RegType.RegBinary:
                    rk = RegistryKey.OpenRemoteBaseKey(registryRoot, computername);
                    var k = rk.OpenSubKey(sSubKeyName);

                    if (k != null)
                    {
                        result = k.GetValue(sValueName);
                    }
                    break;
            }

            return result;
        }
    }
}
