/*
 * Static helpers for checking whether a remote Windows machine can be reached and administered.
 * They cover ping with readable status text, TCP port and Remote Registry service checks, and
 * admin-share access through net.exe. The testing methods mostly return an empty string for
 * success and otherwise an error text, usually an exception's full ToString. GetPreferredMachine
 * builds on TestAdminAccess to pick the first candidate name that grants admin-share access.
 * KillAdminMapping removes such a mapping, and DeleteDataFiles clears a temporary file on the
 * chosen machine's C$ share. Arguments for net.exe go through QuoteArgument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Prisarex.AstronomyV2.WMI.Services;

namespace Prisarex.AstronomyV2.UI.Helpers
{
    public static class NetworkHelper
    {

        #region Utility

        /// <summary>
        /// Case-insensitive substring test. A path containing syswow64 or (x86), such as the 32-bit
        /// Program Files folder, counts as 32-bit, and null returns false.
        /// </summary>
        public static bool IsPath32Bit(string path)
        {
            var retval = false;

            if (path != null)
            {
                if (path.ToLower().IndexOf("syswow64", StringComparison.Ordinal) != -1 || path.ToLower().IndexOf("(x86)", StringComparison.Ordinal) != -1)
                    retval = true;
            }
            return retval;
        }

        /// <summary>
        /// Treats the name as local if it is localhost, this machine's name, a dot, a loopback
        /// address, or the first address DNS returns for this host. Comparisons are exact and
        /// case-sensitive, so a differently cased machine name does not match.
        /// </summary>
        public static bool IsLocalMachine(string machinename)
        {
            var retval = false;
            var localip = "";
            // A DNS lookup runs on every call, so this can block, and it throws if name resolution
            // fails.
            var iph = Dns.GetHostEntry(Dns.GetHostName());
            if (iph.AddressList != null)
                localip = iph.AddressList[0].ToString();

            if ((machinename == "localhost") || (machinename == Environment.MachineName) || (machinename == ".") || (machinename == "127.0.0.1") || (machinename == "::1") || machinename == localip)
                retval = true;

            return retval;
        }

        /// <summary>
        /// Connect to the name given, then the first, then the second alternative from netInfo
        /// </summary>
        /// <param name="netInfo"></param>
        /// <param name="computerName"></param>
        /// <param name="user"></param>
        /// <param name="securePass"></param>
        /// <returns></returns>
        public static string GetPreferredMachine(List<string> netInfo, string computerName, string user, SecureString securePass)
        {
            var validMachine = "";
            // netInfo must hold at least two entries or indexing throws. Null or empty candidates
            // are skipped.
            var testList = new List<string> { computerName, netInfo[0], netInfo[1] };
            foreach (var machine in testList)
            {
                if (!string.IsNullOrEmpty(validMachine) || string.IsNullOrEmpty(machine)) continue;

                // An empty result from TestAdminAccess means the admin share could be mapped, so
                // the first such candidate wins.
                var testVal = TestAdminAccess(machine, user, securePass);
                if (string.IsNullOrEmpty(testVal))
                {
                    validMachine = machine;
                    break;
                }
            }

            // If no candidate passes, the given computer name is still returned rather than an
            // empty string.
            if (string.IsNullOrEmpty(validMachine))
                validMachine = computerName;

            return validMachine;
        }

        public static void DeleteDataFiles()
        {
            // The file name is prefixed with App.GlobalVars.SessionGuid, so only this session's
            // file on the preferred machine's C$ share is touched.
            var dataFile = App.GlobalVars.SessionGuid + "astronomy-netstat-temp.txt";
            var loc = @"\\" + App.GlobalVars.PreferredMachineName + @"\C$\" + dataFile;
            var del = System.IO.File.Exists(loc);
            // Each pass waits a second, deletes the file and checks again, so the loop ends only
            // once the file is gone. An exception from Delete escapes to the caller.
            while (del)
            {
                Thread.Sleep(1000);
                System.IO.File.Delete(loc);
                del = System.IO.File.Exists(loc);
            }
        }

        /// <summary>
        /// Starts net use /delete for the admin$ share without waiting for it or reading its
        /// output. Any failure to start is swallowed.
        /// </summary>
        public static void KillAdminMapping(string machine)
        {
            try
            {
                var cmdNet = new Process
                {
                    StartInfo =
                    {
                        FileName = "net.exe",
                        Arguments = "use " + QuoteArgument(@"\\" + machine + @"\admin$") + " /delete /yes",
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        RedirectStandardError = true
                    }
                };

                cmdNet.Start();
            }
            catch { }
        }

        private static string QuoteArgument(string value)
        {
            // Each quote gets a backslash, and any backslashes directly before it are doubled so
            // they stay literal. For example, a"b becomes a\"b. A null value becomes an empty
            // quoted argument.
            var escaped = Regex.Replace(value ?? "", @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they do not escape the closing quote. For
            // example, C:\dir\ becomes C:\dir\\ and is returned as "C:\dir\\".
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        #endregion

        #region Ping Testing

        /// <summary>
        /// Returns at once: an empty string only means the asynchronous ping was sent. Status and
        /// round-trip time arrive later through oncompleted, and the timeout is in milliseconds.
        /// </summary>
        public static string PingTest(string aIP, Action<IPStatus, long> oncompleted, int timeout = 120)
        {
            var retval = "";
            try
            {
                var ping = new Ping();
                // DontFragment makes a packet larger than the path allows fail with PacketTooBig
                // rather than being split.
                var options = new PingOptions { DontFragment = true };

                var data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                var buffer = Encoding.ASCII.GetBytes(data);

                ping.PingCompleted += (sender, e) =>
                {
                    // The callback is skipped when there is no reply, as when the send was
                    // cancelled or failed, so oncompleted may never run.
                    if (e.Reply != null && oncompleted != null)
                        oncompleted(e.Reply.Status, e.Reply.RoundtripTime);
                };

                ping.SendAsync(aIP, timeout, buffer, options, null);
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while starting the send land here; failures after that
                // are not reported.
                retval = ex.ToString();
            }
            return retval;
        }

        /// <summary>
        /// Takes the name of an IPStatus member as text. Success and any name not listed map to
        /// Unknown.
        /// </summary>
        public static string GetPingStatusDescription(string status)
        {
            var description = "Unknown";
            switch (status)
            {
                case "DestinationNetworkUnreachable":
                    description = "The network that contains the destination computer is not reachable.";
                    break;
                case "DestinationHostUnreachable":
                    description = "The destination computer is not reachable.";
                    break;
                case "DestinationProtocolUnreachable":
                    description = "The destination computer that is specified in an ICMP echo message is not reachable, because it does not support the packet's protocol.";
                    break;
                case "DestinationPortUnreachable":
                    description = "Thethe port on the destination computer is not available.";
                    break;
                case "DestinationProhibited":
                    description = "The destination computer is administratively prohibited.";
                    break;
                case "NoResources":
                    description = "The request failed because of insufficient network resources.";
                    break;
                case "BadOption":
                    description = "The request failed because it contains an invalid option.";
                    break;
                case "HardwareError":
                    description = "The request failed because of a hardware error.";
                    break;
                case "PacketTooBig":
                    description = "The request failed because the packet containing the request is larger than the maximum transmission unit (MTU) of a node (router or gateway) located between the source and destination.";
                    break;
                case "TimedOut":
                    description = "A reply was not received within the allotted time.";
                    break;
                case "BadRoute":
                    description = "The request failed because there is no valid route between the source and destination computers.";
                    break;
                case "TtlExpired":
                    description = "The request failed because its Time to Live (TTL) value reached zero, causing the forwarding node (router or gateway) to discard the packet.";
                    break;
                case "TtlReassemblyTimeExceeded":
                    description = "The request failed because the packet was divided into fragments for transmission and all of the fragments were not received within the time allotted for reassembly. RFC 2460 (available at www.ietf.org) specifies 60 seconds as the time limit within which all packet fragments must be received.";
                    break;
                case "ParameterProblem":
                    description = "The request failed because a node (router or gateway) encountered problems while processing the packet header. ";
                    break;
                case "SourceQuench":
                    description = "The request failed because the packet was discarded.";
                    break;
                case "BadDestination":
                    description = "The request failed because the destination IP address cannot receive ICMP echo requests or should never appear in the destination address field of any IP datagram.";
                    break;
                case "DestinationUnreachable":
                    description = "The request failed because the destination computer that is specified in an ICMP echo message is not reachable; the exact cause of problem is unknown.";
                    break;
                case "TimeExceeded":
                    description = "The ICMP echo request failed because its Time to Live (TTL) value reached zero, causing the forwarding node (router or gateway) to discard the packet.";
                    break;
                case "BadHeader":
                    description = "The ICMP echo request failed because the header is invalid.";
                    break;
                case "UnrecognizedNextHeader":
                    description = "The ICMP echo request failed because the Next Header field does not contain a recognized value.";
                    break;
                case "IcmpError":
                    description = "The ICMP echo request failed because of an ICMP protocol error.";
                    break;
                case "DestinationScopeMismatch":
                    description = "The ICMP echo request failed because the source address and destination address that are specified in an ICMP echo message are not in the same scope.";
                    break;
            }
            return description;
        }

        #endregion

        #region Port and Registry Testing

        public static string TestPort(string machine, int port)
        {
            try
            {
                // The TcpClient constructor connects synchronously, so a refused or unreachable
                // port throws and its exception text is returned. An open port returns an empty
                // string.
                var client = new TcpClient(machine, port);
                return "";
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        public static string TestRemoteRegistry(ManagementScope managementScope)
        {
            var retval = "";
            try
            {
                // Any state other than the exact text Running yields the non-empty result Nope.
                var svcState = ServiceOperation.GetServiceState(managementScope, "Remote Registry");
                if (svcState != "Running")
                    retval = "Nope";
            }
            catch (Exception ex)
            {
                retval = ex.ToString();
            }
            return retval;
        }

        #endregion

        #region Admin Share Testing

        /// <summary>
        /// For a remote machine, returns net.exe's standard error, so empty means the admin$
        /// mapping succeeded. For localhost or this machine's name, it only tries to list the
        /// system32 folder.
        /// </summary>
        public static string TestAdminAccess(string machine, string user, SecureString securePass)
        {
            var resultErr = "";
            try
            {
                // Only these two exact names count as local here, unlike IsLocalMachine, so a dot,
                // a loopback address or a differently cased name goes through net.exe.
                if (machine != "localhost" && machine != Environment.MachineName)
                {
                    var cmdNet = new Process { StartInfo = { FileName = "net.exe" } };
                    var arguments = "use " + QuoteArgument(@"\\" + machine + @"\admin$");
                    // Credentials are added only when both a user and a non-empty password are
                    // given; otherwise net use runs as the current user.
                    if (!string.IsNullOrEmpty(user) && securePass.Length > 0)
                        arguments += @" /USER:" + QuoteArgument(user) + " " + QuoteArgument(StringHelper.SecureStringToString(securePass));

                    cmdNet.StartInfo.Arguments = arguments;
                    cmdNet.StartInfo.UseShellExecute = false;
                    cmdNet.StartInfo.CreateNoWindow = true;
                    cmdNet.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    cmdNet.StartInfo.RedirectStandardError = true;

                    cmdNet.Start();
                    // Standard error is read to the end before WaitForExit, so the process cannot
                    // stall on a full error pipe while this waits.
                    resultErr = cmdNet.StandardError.ReadToEnd();
                    cmdNet.WaitForExit();
                }
                else
                {
                    try
                    {
                        System.IO.Directory.GetDirectories(@"C:\windows\system32");
                    }
                    catch (Exception e)
                    {
                        resultErr = e.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure to start net.exe or to read the password also returns its exception
                // text.
                resultErr = ex.ToString();
            }
            return resultErr;
        }

        #endregion

    }
}
