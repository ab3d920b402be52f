// Stand-in for System.Management's objects (WMI instances, classes, paths, errors) off Windows.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace System.Management;

/// <summary>A WMI object: a property bag with case-insensitive names.</summary>
public class ManagementBaseObject : IDisposable
{
	internal readonly Dictionary<string, object> Props = new(StringComparer.OrdinalIgnoreCase);
	/// <summary>Parameter objects and unbound classes accept any property name.</summary>
	internal bool Open;
	/// <summary>The held instance this copy was read from, and where it is held.</summary>
	internal ManagementObject Source;
	internal HeldNamespace Home;
	internal int Version;

	internal ManagementBaseObject(string className) => ClassPath = new ManagementPath(className);

	public ManagementPath ClassPath { get; }

	public PropertyDataCollection Properties => new(this);

	/// <summary>Reading a property the object does not carry throws, as WMI does.</summary>
	public object this[string propertyName]
	{
		get => GetPropertyValue(propertyName);
		set => SetPropertyValue(propertyName, value);
	}

	public object GetPropertyValue(string propertyName)
	{
		lock (Props)
		{
			if (Props.TryGetValue(propertyName, out var v)) return v;
		}
		throw new ManagementException("Not found");
	}

	public void SetPropertyValue(string propertyName, object value)
	{
		lock (Props)
		{
			if (!Open && Home == null && !Props.ContainsKey(propertyName)) throw new ManagementException("Not found");
			Props[propertyName] = value;
			Version++;
		}
	}

	internal ManagementBaseObject Copy(IEnumerable<string> names)
	{
		var copy = this is ManagementClass ? new ManagementClass(ClassPath.ClassName) : new ManagementObject(ClassPath.ClassName);
		copy.Source = this as ManagementObject;
		copy.Home = null;
		lock (Props)
		{
			foreach (var n in names ?? Props.Keys.Where(k => !k.StartsWith("__")))
				copy.Props[n] = Props.TryGetValue(n, out var v) ? (v as Array)?.Clone() ?? v : null;
		}
		return copy;
	}

	public void Dispose() { }
}

/// <summary>A WMI instance whose methods act on the held instance it was read from.</summary>
public class ManagementObject : ManagementBaseObject
{
	internal ManagementScope Scope;

	internal ManagementObject(string className) : base(className) { }

	public ManagementBaseObject GetMethodParameters(string methodName)
	{
		Scope?.Connect();
		return new ManagementBaseObject("__PARAMETERS") { Open = true };
	}

	/// <summary>Arguments map to the method's parameters in order; out-parameters are written back.</summary>
	public object InvokeMethod(string methodName, object[] args)
	{
		var parameters = WmiMethods.Parameters(ClassPath.ClassName, methodName);
		var inParams = GetMethodParameters(methodName);
		for (var i = 0; i < parameters.Length && args != null && i < args.Length; i++)
			if (!parameters[i].IsOut) inParams[parameters[i].Name] = args[i];
		var outParams = InvokeMethod(methodName, inParams, null);
		for (var i = 0; i < parameters.Length && args != null && i < args.Length; i++)
			if (parameters[i].IsOut) args[i] = outParams.Props.GetValueOrDefault(parameters[i].Name);
		return outParams["ReturnValue"];
	}

	public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
	{
		var ns = Source?.Home ?? Home ?? Scope?.Held ?? throw new ManagementException("Invalid object path");
		return WmiMethods.Invoke(ns, ClassPath.ClassName, Source ?? (Home != null ? this : null), methodName, inParameters);
	}
}

/// <summary>A WMI class: bound to a scope, its static methods run there; unbound, it is an open property bag.</summary>
public class ManagementClass : ManagementObject
{
	public ManagementClass(string path) : base(new ManagementPath(path).ClassName) => Open = true;

	public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) : base(path.ClassName) => Scope = scope;
}

public class PropertyData
{
	private readonly ManagementBaseObject _owner;
	internal PropertyData(ManagementBaseObject owner, string name) { _owner = owner; Name = name; }
	public string Name { get; }
	public object Value { get => _owner[Name]; set => _owner[Name] = value; }
}

public class PropertyDataCollection : IEnumerable
{
	private readonly ManagementBaseObject _owner;
	internal PropertyDataCollection(ManagementBaseObject owner) => _owner = owner;
	public PropertyData this[string propertyName] => new(_owner, propertyName);
	public int Count => _owner.Props.Count;
	public IEnumerator GetEnumerator() => _owner.Props.Keys.ToList().Select(k => new PropertyData(_owner, k)).GetEnumerator();
}

/// <summary>An object path: [\\server\namespace:]Class[.Key="value",...].</summary>
public class ManagementPath
{
	public ManagementPath() { }
	public ManagementPath(string path) => Path = path;

	public string Path { get; set; }

	public string ClassName
	{
		get
		{
			var p = Path ?? "";
			var colon = p.IndexOf(':');
			if (p.StartsWith(@"\\") && colon > 0) p = p.Substring(colon + 1);
			var dot = p.IndexOf('.');
			return dot < 0 ? p : p.Substring(0, dot);
		}
	}

	public override string ToString() => Path;
}

public class ManagementException : SystemException
{
	public ManagementException() { }
	public ManagementException(string message) : base(message) { }
}

public class ObjectGetOptions { }

public class InvokeMethodOptions { }

public class EnumerationOptions
{
	public bool DirectRead { get; set; }
	public bool EnsureLocatable { get; set; }
	public bool EnumerateDeep { get; set; }
	public bool ReturnImmediately { get; set; } = true;
	public bool Rewindable { get; set; } = true;
}

/// <summary>DMTF datetime text (yyyymmddHHMMSS.mmmmmmsUUU) to local time.</summary>
public static class ManagementDateTimeConverter
{
	public static DateTime ToDateTime(string dmtfDate)
	{
		if (dmtfDate == null || dmtfDate.Length < 25) throw new ArgumentOutOfRangeException(nameof(dmtfDate));
		var t = DateTime.ParseExact(dmtfDate.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		t = t.AddTicks(long.Parse(dmtfDate.Substring(15, 6), CultureInfo.InvariantCulture) * 10);
		var offset = int.Parse(dmtfDate.Substring(22, 3), CultureInfo.InvariantCulture) * (dmtfDate[21] == '-' ? -1 : 1);
		return DateTime.SpecifyKind(t.AddMinutes(-offset), DateTimeKind.Utc).ToLocalTime();
	}
}
