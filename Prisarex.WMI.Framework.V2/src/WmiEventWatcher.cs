/*
 * Wraps a WMI event watcher built from a scope and a WQL query. It routes each arriving event to
 * one of three public events based on the event's class name: modification, creation or deletion.
 * The event's TargetInstance is passed as the sender. _isStarted tracks whether the watcher is
 * running, so repeated Start or Stop calls do nothing. Update stops the watcher, swaps the query
 * and starts it again.
 */
using System.Management;

using JetBrains.Annotations;

namespace Prisarex.WMI.Framework.V2;

[PublicAPI]
public class WmiEventWatcher : IWmiEventWatcher
{
	private readonly ManagementScope _ms;
	private bool _disposed;
	private bool _isStarted;
	private ManagementEventWatcher? _watcher;

	public WmiEventWatcher(ManagementScope ms, string query)
	{
		_ms = ms;
		BuildWatcher(query);
	}

	public void Start()
	{
		// A second Start while running returns here without calling the watcher again.
		if (_watcher is null || _isStarted) return;

		_watcher.Start();
		_isStarted = true;
	}

	public void Stop()
	{
		if (_watcher is null || !_isStarted) return;

		_watcher.Stop();
		_isStarted = false;
	}

	public void Update(string query)
	{
		Stop();
		// Because Stop runs first, the query changes only while the watcher is stopped. The Start
		// that follows leaves it running even if it was stopped before Update.
		_watcher!.Query = new WqlEventQuery(query);
		Start();
	}

	private void BuildWatcher(string query)
	{
		_watcher = new ManagementEventWatcher(_ms, new WqlEventQuery(query));
		_watcher.EventArrived += WatcherEventArrived;
		_watcher.Disposed += WatcherDisposed;

		// The timeout is 120 seconds (0 h, 0 min, 120 s).
		_watcher.Options.Timeout = new TimeSpan(0, 0, 120);
	}

	private void EvaluationEvent(ManagementBaseObject newEvent, EventArrivedEventArgs e)
	{
		if (newEvent is null) return;
		// The WMI event class name picks the handler; any other class name raises no event.
		string eventType = newEvent.ClassPath.ClassName;
		// Subscribers get the changed instance as their sender, not the watcher itself.
		object targetInstance = newEvent.GetPropertyValue("TargetInstance");
		if (eventType == "__InstanceModificationEvent")
			OnItemsModified(targetInstance, e);
		else if (eventType == "__InstanceCreationEvent")
			OnItemsAdded(targetInstance, e);
		else if (eventType == "__InstanceDeletionEvent") OnItemsDeleted(targetInstance, e);
	}

	public event EventArrivedEventHandler? ItemsAdded;

	private void OnItemsAdded(object? sender, EventArrivedEventArgs e)
	{
		ItemsAdded?.Invoke(sender, e);
	}

	public event EventArrivedEventHandler? ItemsModified;

	private void OnItemsModified(object? sender, EventArrivedEventArgs e)
	{
		ItemsModified?.Invoke(sender, e);
	}

	public event EventArrivedEventHandler? ItemsDeleted;

	private void OnItemsDeleted(object? sender, EventArrivedEventArgs e)
	{
		ItemsDeleted?.Invoke(sender, e);
	}

	private void WatcherEventArrived(object sender, EventArrivedEventArgs e)
	{
		if (e.NewEvent is null) return;
		EvaluationEvent(e.NewEvent, e);
	}

	private static void WatcherDisposed(object? sender, EventArgs e)
	{
	}

	#region IDisposable Logic

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (_disposed) return;

		if (disposing)
		{
			_watcher!.Stop();
			_watcher.Dispose();
		}

		Stop();

		_disposed = true;
	}

	#endregion
}
