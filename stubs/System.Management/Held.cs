// Stand-in for the WMI service of Windows machines: the machines, namespaces, instances and registries it holds.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management;

/// <summary>
/// What the stand-in answers from. Whoever uses it fills it: machines by name ("." and "localhost"
/// are this machine), their WMI namespaces (root\cimv2, root\WMI, root\default), class instances
/// as property bags with WMI's value types, and each machine's registry for StdRegProv.
/// </summary>
public static class WmiStandIn
{
	private static readonly Dictionary<string, HeldMachine> Machines = new(StringComparer.OrdinalIgnoreCase);

	/// <summary>The held machine of that name, added empty when not held yet.</summary>
	public static HeldMachine Machine(string name)
	{
		lock (Machines)
		{
			name = Canonical(name);
			if (!Machines.TryGetValue(name, out var m)) Machines[name] = m = new HeldMachine(name);
			return m;
		}
	}

	/// <summary>Drops a machine; connecting to it then fails as an unreachable host does.</summary>
	public static void Remove(string name)
	{
		lock (Machines) Machines.Remove(Canonical(name));
	}

	internal static HeldMachine Find(string name)
	{
		lock (Machines) return Machines.TryGetValue(Canonical(name), out var m) ? m : null;
	}

	private static string Canonical(string name) =>
		string.IsNullOrEmpty(name) || name == "." || name.Equals("localhost", StringComparison.OrdinalIgnoreCase) ? Environment.MachineName : name;
}

public sealed class HeldMachine
{
	private readonly Dictionary<string, HeldNamespace> _namespaces = new(StringComparer.OrdinalIgnoreCase);
	/// <summary>Registry keys ("80000002\SOFTWARE\...") to their values by name: (REG_ type, value).</summary>
	internal readonly Dictionary<string, Dictionary<string, (int Type, object Value)>> Registry = new(StringComparer.OrdinalIgnoreCase);

	internal HeldMachine(string name) => Name = name;

	public string Name { get; }

	/// <summary>A WMI namespace such as root\cimv2, added empty when not held yet.</summary>
	public HeldNamespace this[string path]
	{
		get
		{
			lock (_namespaces)
			{
				if (!_namespaces.TryGetValue(path, out var ns)) _namespaces[path] = ns = new HeldNamespace(this);
				return ns;
			}
		}
	}

	/// <summary>
	/// Holds a registry value under hive (0x80000002 for HKEY_LOCAL_MACHINE) and key, with its
	/// parent keys: REG_SZ for a string (REG_EXPAND_SZ with expand), REG_MULTI_SZ for string[],
	/// REG_DWORD for uint, REG_BINARY for byte[]. A null name holds the key alone.
	/// </summary>
	public void SetRegistryValue(uint hive, string key, string name, object value, bool expand = false)
	{
		lock (Registry)
		{
			var path = hive.ToString("X");
			if (!Registry.TryGetValue(path, out var values)) Registry[path] = values = new(StringComparer.OrdinalIgnoreCase);
			foreach (var part in key.Split('\\', StringSplitOptions.RemoveEmptyEntries))
			{
				path += "\\" + part;
				if (!Registry.TryGetValue(path, out values)) Registry[path] = values = new(StringComparer.OrdinalIgnoreCase);
			}
			if (name == null) return;
			var type = value switch { string => expand ? 2 : 1, string[] => 7, byte[] => 3, _ => 4 };
			values[name] = (type, value);
		}
	}
}

public sealed class HeldNamespace
{
	internal readonly List<ManagementObject> Items = new();

	internal HeldNamespace(HeldMachine machine) => Machine = machine;

	public HeldMachine Machine { get; }

	/// <summary>
	/// Holds an instance of the class with the given properties (an IDictionary&lt;string, object&gt;
	/// or an object whose public properties name them). Changing the returned object through its
	/// indexer changes the held instance.
	/// </summary>
	public ManagementObject Add(string className, object properties)
	{
		var o = new ManagementObject(className) { Home = this };
		if (properties is IDictionary<string, object> d)
			foreach (var p in d) o.Props[p.Key] = p.Value;
		else if (properties != null)
			foreach (var p in properties.GetType().GetProperties()) o.Props[p.Name] = p.GetValue(properties);
		lock (Items) Items.Add(o);
		return o;
	}

	public void Remove(ManagementObject instance)
	{
		lock (Items) Items.Remove(instance);
	}

	/// <summary>The held instances of a class (case-insensitive), in the order they were added.</summary>
	public ManagementObject[] Instances(string className)
	{
		lock (Items) return Items.Where(i => i.ClassPath.ClassName.Equals(className, StringComparison.OrdinalIgnoreCase)).ToArray();
	}
}
