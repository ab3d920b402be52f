// Stand-in for System.Management's scope and connection options: connects to a machine the stand-in holds.
using System.Runtime.InteropServices;
using System.Security;

namespace System.Management;

public class ConnectionOptions
{
	public string Username { get; set; }
	public string Password { get; set; }
	public SecureString SecurePassword { get; set; }
}

/// <summary>\\machine\namespace (or a namespace on this machine); unheld machines are unreachable.</summary>
public class ManagementScope
{
	private HeldNamespace _held;

	public ManagementScope() : this(@"root\cimv2") { }
	public ManagementScope(string path) : this(path, null) { }
	public ManagementScope(string path, ConnectionOptions options)
	{
		Path = new ManagementPath(path);
		Options = options ?? new ConnectionOptions();
	}

	public ManagementPath Path { get; set; }
	public ConnectionOptions Options { get; set; }
	public bool IsConnected => _held != null;

	public void Connect()
	{
		if (_held != null) return;
		var p = (Path.Path ?? "").Replace('/', '\\');
		var server = ".";
		if (p.StartsWith(@"\\"))
		{
			var end = p.IndexOf('\\', 2);
			server = end < 0 ? p.Substring(2) : p.Substring(2, end - 2);
			p = end < 0 ? "" : p.Substring(end + 1);
		}
		var machine = WmiStandIn.Find(server)
			?? throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
		if (!string.IsNullOrEmpty(Options.Username) && machine.Name.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
			throw new ManagementException("User credentials cannot be used for local connections");
		_held = machine[p.Length == 0 ? @"root\cimv2" : p];
	}

	internal HeldNamespace Held
	{
		get
		{
			Connect();
			return _held;
		}
	}
}
