// Stand-in for the WMI providers' methods the code invokes (Win32_Process, Win32_Service, StdRegProv), acting on held instances.
using System.Collections.Generic;
using System.Linq;

namespace System.Management;

internal static class WmiMethods
{
	internal readonly record struct Parameter(string Name, bool IsOut);

	/// <summary>Parameter order for the object[] form of InvokeMethod.</summary>
	private static readonly Dictionary<string, Parameter[]> Signatures = new(StringComparer.OrdinalIgnoreCase)
	{
		["Win32_Process.GetOwner"] = [new("User", true), new("Domain", true)],
		["Win32_Process.SetPriority"] = [new("Priority", false)],
		["Win32_Process.Terminate"] = [new("Reason", false)],
	};

	/// <summary>Win32_Process.SetPriority's priority classes to the base priority the process then shows.</summary>
	private static readonly Dictionary<uint, uint> BasePriority = new() { [64] = 4, [16384] = 6, [32] = 8, [32768] = 10, [128] = 13, [256] = 24 };

	private const uint LocalMachine = 0x80000002;

	public static Parameter[] Parameters(string className, string method) => Signatures.GetValueOrDefault(className + "." + method) ?? [];

	/// <summary>Runs the method; the result carries ReturnValue (uint) and the out-parameters.</summary>
	public static ManagementBaseObject Invoke(HeldNamespace ns, string className, ManagementObject target, string method, ManagementBaseObject inParams)
	{
		var a = inParams?.Props ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		var result = new ManagementBaseObject("__PARAMETERS") { Open = true };
		var o = result.Props;
		o["ReturnValue"] = (className.ToLowerInvariant(), method.ToLowerInvariant()) switch
		{
			("win32_process", "create") => Create(ns, a, o),
			("win32_process", "terminate") => Act(() => ns.Remove(target)),
			("win32_process", "setpriority") => BasePriority.TryGetValue(Convert.ToUInt32(a.GetValueOrDefault("Priority")), out var p) ? Act(() => target["Priority"] = p) : 21u,
			("win32_process", "getowner") => GetOwner(target, o),
			("win32_process", "attachdebugger") => ns.Machine.Registry.TryGetValue($@"{LocalMachine:X}\SOFTWARE\Microsoft\Windows NT\CurrentVersion\AeDebug", out var d) && d.ContainsKey("Debugger") ? 0u : 9u,
			("win32_service", var m) => Service(ns, target, m),
			("stdregprov", var m) => Registry(ns.Machine, m, a, o),
			_ => throw new ManagementException("Method not found")
		};
		return result;
	}

	private static uint Act(Action action)
	{
		action();
		return 0;
	}

	/// <summary>A new Win32_Process instance for the command line's program; out ProcessId.</summary>
	private static uint Create(HeldNamespace ns, Dictionary<string, object> a, Dictionary<string, object> o)
	{
		var cmd = a.GetValueOrDefault("CommandLine") as string;
		if (string.IsNullOrWhiteSpace(cmd)) return 21;
		var pid = ns.Instances("Win32_Process").Select(i => Convert.ToUInt32(i.Props.GetValueOrDefault("ProcessId") ?? 0u)).DefaultIfEmpty(0u).Max() + 4;
		var exe = cmd.StartsWith('"') ? cmd.Substring(1, Math.Max(0, cmd.IndexOf('"', 1) - 1)) : cmd.Split(' ')[0];
		var name = exe.Substring(exe.LastIndexOfAny(['\\', '/']) + 1);
		ns.Add("Win32_Process", new Dictionary<string, object>
		{
			["ProcessId"] = pid, ["Handle"] = pid.ToString(), ["Name"] = name, ["Caption"] = name, ["CommandLine"] = cmd,
			["ExecutablePath"] = exe.Contains('\\') ? exe : null, ["ParentProcessId"] = 0u
		});
		o["ProcessId"] = pid;
		return 0;
	}

	/// <summary>The held owner is "DOMAIN\user" in the instance's __Owner; without one, access is denied (2).</summary>
	private static uint GetOwner(ManagementObject target, Dictionary<string, object> o)
	{
		if (target.Props.GetValueOrDefault("__Owner") is not string owner) return 2;
		var cut = owner.IndexOf('\\');
		o["Domain"] = cut < 0 ? null : owner.Substring(0, cut);
		o["User"] = owner.Substring(cut + 1);
		return 0;
	}

	/// <summary>State changes, with Win32_Service's return codes where the service is in the wrong state.</summary>
	private static uint Service(HeldNamespace ns, ManagementObject s, string method)
	{
		var state = s.Props.GetValueOrDefault("State") as string;
		string next;
		switch (method)
		{
			case "startservice":
				if ("Disabled".Equals(s.Props.GetValueOrDefault("StartMode"))) return 14;
				if (state != "Stopped") return 10;
				next = "Running";
				break;
			case "stopservice":
				if (state == "Stopped" || s.Props.GetValueOrDefault("AcceptStop") is false) return 5;
				var dependents = ns.Instances("Win32_DependentService")
					.Where(l => Wql.Resolve(ns, l.Props.GetValueOrDefault("Antecedent") as string ?? "").Contains(s))
					.SelectMany(l => Wql.Resolve(ns, l.Props.GetValueOrDefault("Dependent") as string ?? ""));
				if (dependents.Any(d => "Stopped" != d.Props.GetValueOrDefault("State") as string)) return 3;
				next = "Stopped";
				break;
			case "pauseservice":
				if (state == "Paused") return 24;
				if (state != "Running") return 6;
				if (s.Props.GetValueOrDefault("AcceptPause") is false) return 5;
				next = "Paused";
				break;
			case "resumeservice":
				if (state != "Paused") return 6;
				next = "Running";
				break;
			default:
				throw new ManagementException("Method not found");
		}
		s["State"] = next;
		return 0;
	}

	/// <summary>StdRegProv over the machine's held registry: 2 for a missing key or value.</summary>
	private static uint Registry(HeldMachine m, string method, Dictionary<string, object> a, Dictionary<string, object> o)
	{
		var key = (Convert.ToUInt32(a.GetValueOrDefault("hDefKey") ?? LocalMachine).ToString("X") + "\\" + a.GetValueOrDefault("sSubKeyName")).TrimEnd('\\');
		lock (m.Registry)
		{
			if (!m.Registry.TryGetValue(key, out var values)) return 2;
			switch (method)
			{
				case "enumkey":
					o["sNames"] = m.Registry.Keys.Where(k => k.StartsWith(key + "\\", StringComparison.OrdinalIgnoreCase) && k.IndexOf('\\', key.Length + 1) < 0)
						.Select(k => k.Substring(key.Length + 1)).ToArray();
					return 0;
				case "enumvalues":
					o["sNames"] = values.Keys.ToArray();
					o["Types"] = values.Values.Select(v => v.Type).ToArray();
					return 0;
			}
			var (type, name) = method switch
			{
				"getstringvalue" => (1, "sValue"),
				"getexpandedstringvalue" => (2, "sValue"),
				"getmultistringvalue" => (7, "sValue"),
				"getdwordvalue" => (4, "uValue"),
				"getbinaryvalue" => (3, "uValue"),
				_ => throw new ManagementException("Method not found")
			};
			if (!values.TryGetValue(a.GetValueOrDefault("sValueName") as string ?? "", out var value)) return 2;
			// 0x80041005: type mismatch.
			if (value.Type != type) return 0x80041005;
			o[name] = type == 4 ? Convert.ToUInt32(value.Value) : (value.Value as Array)?.Clone() ?? value.Value;
			return 0;
		}
	}
}
