// Stand-in for System.Management's event watcher: instance creation, modification and deletion events found by polling held instances.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management;

public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

public class ManagementEventArgs : EventArgs
{
	internal ManagementEventArgs() { }
}

public class EventArrivedEventArgs : ManagementEventArgs
{
	internal EventArrivedEventArgs(ManagementBaseObject newEvent) => NewEvent = newEvent;
	public ManagementBaseObject NewEvent { get; }
}

public class EventWatcherOptions
{
	public TimeSpan Timeout { get; set; } = TimeSpan.MaxValue;
}

/// <summary>
/// Answers SELECT * FROM __InstanceOperationEvent WITHIN n WHERE TargetInstance ISA 'Class': every n
/// seconds it compares the held instances of the class with the last look and raises
/// __InstanceCreationEvent, __InstanceModificationEvent or __InstanceDeletionEvent with TargetInstance.
/// </summary>
public class ManagementEventWatcher : Component
{
	private static readonly Regex EventQuery = new(@"WITHIN\s+(?<n>\d+).*ISA\s+['""](?<c>\w+)['""]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
	private readonly ManagementScope _scope;
	private Timer _timer;
	private Dictionary<ManagementObject, int> _seen;

	public ManagementEventWatcher(ManagementScope scope, EventQuery query)
	{
		_scope = scope;
		Query = query;
	}

	public EventQuery Query { get; set; }
	public EventWatcherOptions Options { get; set; } = new();

	public event EventArrivedEventHandler EventArrived;

	public void Start()
	{
		var m = EventQuery.Match(Query?.QueryString ?? "");
		if (!m.Success) throw new ManagementException("Invalid query");
		var ns = _scope.Held;
		var className = m.Groups["c"].Value;
		Stop();
		_seen = Look(ns, className);
		var period = TimeSpan.FromSeconds(int.Parse(m.Groups["n"].Value));
		_timer = new Timer(_ => Poll(ns, className), null, period, period);
	}

	public void Stop()
	{
		_timer?.Dispose();
		_timer = null;
	}

	private static Dictionary<ManagementObject, int> Look(HeldNamespace ns, string className) =>
		ns.Instances(className).ToDictionary(i => i, i => i.Version);

	private void Poll(HeldNamespace ns, string className)
	{
		lock (this)
		{
			if (_timer == null) return;
			var now = Look(ns, className);
			foreach (var i in now.Keys.Where(i => !_seen.ContainsKey(i))) Raise("__InstanceCreationEvent", i);
			foreach (var i in now.Keys.Where(i => _seen.TryGetValue(i, out var v) && v != now[i])) Raise("__InstanceModificationEvent", i);
			foreach (var i in _seen.Keys.Where(i => !now.ContainsKey(i))) Raise("__InstanceDeletionEvent", i);
			_seen = now;
		}
	}

	private void Raise(string eventClass, ManagementObject instance)
	{
		var e = new ManagementBaseObject(eventClass);
		e.Props["TargetInstance"] = instance.Copy(null);
		EventArrived?.Invoke(this, new EventArrivedEventArgs(e));
	}

	protected override void Dispose(bool disposing)
	{
		Stop();
		base.Dispose(disposing);
	}
}
