// Stand-in for Cassia (terminal-services sessions, not served): servers and sessions held in memory, filled by their user.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
#if NETFRAMEWORK
using System.Security.Principal;
#endif

namespace Cassia
{
#if !NETFRAMEWORK
    /// <summary>The session's account, DOMAIN\user (the framework's NTAccount works on Windows only).</summary>
    public sealed class NTAccount
    {
        private readonly string _value;

        public NTAccount(string domainName, string accountName)
        {
            _value = string.IsNullOrEmpty(domainName) ? accountName : domainName + "\\" + accountName;
        }

        public override string ToString() => _value;
    }
#endif

    public enum ConnectionState
    {
        Active,
        Connected,
        ConnectQuery,
        Shadowing,
        Disconnected,
        Idle,
        Listening,
        Reset,
        Down,
        Initializing
    }

    public enum RemoteMessageBoxIcon
    {
        Asterisk
    }

    public enum ShutdownType
    {
        LogoffAllSessions,
        Shutdown,
        Reboot
    }

    public interface ITerminalServicesSession
    {
        string ClientName { get; }
        ConnectionState ConnectionState { get; }
        DateTime? ConnectTime { get; }
        string DomainName { get; }
        TimeSpan IdleTime { get; }
        DateTime? LastInputTime { get; }
        int SessionId { get; }
        NTAccount UserAccount { get; }
        string UserName { get; }
        string WindowStationName { get; }
        void MessageBox(string text, string caption, RemoteMessageBoxIcon icon);
        void Logoff();
        void Disconnect();
    }

    public interface ITerminalServer : IDisposable
    {
        string ServerName { get; }
        bool IsOpen { get; }
        void Open();
        void Close();
        IList<ITerminalServicesSession> GetSessions();
        ITerminalServicesSession GetSession(int sessionId);
        void Shutdown(ShutdownType type);
    }

    /// <summary>The servers the stand-in holds, by name; a server not held is unreachable.</summary>
    public static class TerminalServicesStandIn
    {
        private static readonly Dictionary<string, HeldTerminalServer> Servers = new Dictionary<string, HeldTerminalServer>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The held server of that name, added with no sessions when not held yet.</summary>
        public static HeldTerminalServer Server(string name)
        {
            lock (Servers)
            {
                HeldTerminalServer server;
                if (!Servers.TryGetValue(name, out server)) Servers[name] = server = new HeldTerminalServer(name);
                return server;
            }
        }

        internal static HeldTerminalServer Find(string name)
        {
            lock (Servers)
            {
                HeldTerminalServer server;
                return Servers.TryGetValue(name ?? "", out server) ? server : null;
            }
        }
    }

    public sealed class HeldTerminalServer
    {
        internal HeldTerminalServer(string name) { Name = name; }

        public string Name { get; }

        public List<TerminalServicesSession> Sessions { get; } = new List<TerminalServicesSession>();

        /// <summary>The last shutdown asked of the server; every shutdown logs off all its sessions.</summary>
        public ShutdownType? LastShutdown { get; internal set; }

        /// <summary>Holds a session on this server and returns it.</summary>
        public TerminalServicesSession Add(TerminalServicesSession session)
        {
            session.Server = this;
            lock (Sessions) Sessions.Add(session);
            return session;
        }
    }

    /// <summary>A held session; its messages are kept, logoff removes it, disconnect changes its state.</summary>
    public class TerminalServicesSession : ITerminalServicesSession
    {
        internal HeldTerminalServer Server;

        public string ClientName { get; set; }
        public ConnectionState ConnectionState { get; set; }
        public DateTime? ConnectTime { get; set; }
        public string DomainName { get; set; }
        public TimeSpan IdleTime { get; set; }
        public DateTime? LastInputTime { get; set; }
        public int SessionId { get; set; }
        public string UserName { get; set; }
        public string WindowStationName { get; set; }

        public NTAccount UserAccount => string.IsNullOrEmpty(UserName) ? null : new NTAccount(DomainName, UserName);

        /// <summary>The messages shown in the session: caption, text and icon.</summary>
        public List<Tuple<string, string, RemoteMessageBoxIcon>> Messages { get; } = new List<Tuple<string, string, RemoteMessageBoxIcon>>();

        public void MessageBox(string text, string caption, RemoteMessageBoxIcon icon)
        {
            lock (Messages) Messages.Add(Tuple.Create(caption, text, icon));
        }

        public void Logoff()
        {
            lock (Server.Sessions) Server.Sessions.Remove(this);
        }

        public void Disconnect()
        {
            ConnectionState = ConnectionState.Disconnected;
        }
    }

    public class TerminalServicesManager
    {
        public ITerminalServer GetRemoteServer(string serverName) => new TerminalServer(serverName);
    }

    internal sealed class TerminalServer : ITerminalServer
    {
        private HeldTerminalServer _held;

        public TerminalServer(string name) { ServerName = name; }

        public string ServerName { get; }

        public bool IsOpen => _held != null;

        /// <summary>Fails as an unreachable host does when the server is not held.</summary>
        public void Open()
        {
            // 1722: the RPC server is unavailable.
            _held = TerminalServicesStandIn.Find(ServerName) ?? throw new Win32Exception(1722, "The RPC server is unavailable");
        }

        public void Close() { _held = null; }

        public void Dispose() { Close(); }

        private HeldTerminalServer Held => _held ?? throw new InvalidOperationException("The server is not open.");

        public IList<ITerminalServicesSession> GetSessions()
        {
            lock (Held.Sessions) return Held.Sessions.Cast<ITerminalServicesSession>().ToList();
        }

        public ITerminalServicesSession GetSession(int sessionId)
        {
            // 7022: the session was not found.
            lock (Held.Sessions) return Held.Sessions.FirstOrDefault(s => s.SessionId == sessionId) ?? throw new Win32Exception(7022, "The session was not found");
        }

        public void Shutdown(ShutdownType type)
        {
            Held.LastShutdown = type;
            lock (Held.Sessions) Held.Sessions.Clear();
        }
    }
}
