using Cassia;
using Prisarex.Models.V2.Sessions;
using System.Collections.Generic;
using System.Management;

namespace Prisarex.WMI.V2.Sessions
{
    /// <summary>
    /// This class is used to retrieve information concerning the terminal services sessions.
    /// </summary>
    public class SessionInfoOperation
    {
        /// <summary>
        /// Method to retrieve the terminal services sessions of a machine.
        /// </summary>
        /// <param name="ms">The ManagementScope instance we are using.</param>
        /// <param name="machine">The connection information.</param>
        /// <remarks>The remote machine name is contained in the ManagementScope object created for remote computers.</remarks>
        public static ISessionInfo[] GetSessions(ManagementScope ms, string machine)
        {
            // Sessions are read through Cassia by machine name; the management scope argument is
            // not used by this method.
            var info = new List<ISessionInfo>();

            var manager = new TerminalServicesManager();
            // The server is disposed at scope end, after Close has run in the finally block.
            using var server = manager.GetRemoteServer(machine);

            try
            {
                server.Open();

                var sessions = server.GetSessions();
                if (sessions != null)
                {
                    foreach (var session in sessions)
                    {
                        // A session is kept if it has a connect time or its station name is
                        // RDP-TCP in any casing; a null station name throws and is swallowed
                        // below, ending the loop.
                        if (session.ConnectTime.HasValue || (session.WindowStationName.ToUpper().Equals("RDP-TCP")))
                        {
                            var tmp = new SessionInfo
                            {
                                ClientName = session.ClientName,
                                ConnectionState = session.ConnectionState.ToString(),
                                ConnectTime = session.ConnectTime.GetValueOrDefault(),
                                DomainName = session.DomainName,
                                IdleTime = session.IdleTime,
                                LastInputTime = session.LastInputTime.GetValueOrDefault(),
                                SessionId = session.SessionId,
                                UserAccount = session.UserAccount?.ToString(),
                                UserName = session.UserName,
                                WindowStationName = session.WindowStationName
                            };

                            info.Add(tmp);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                server.Close();
            }

            // Never returns null; an empty array means none were found or the server could not be
            // read.
            return info.ToArray();
        }
    }
}
