using System;
using System.Management;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Interface for <see cref="WmiEventWatcher"/>
/// </summary>
public interface IWmiEventWatcher : IDisposable
{
	/// <summary>
	/// Start processing the <see cref="ManagementEventWatcher"/> which will raise the
	/// appropriate <see cref="ItemsAdded"/>,
	/// <see cref="ItemsModified"/>, and
	/// <see cref="ItemsDeleted"/>.
	/// </summary>
	void Start();

	/// <summary>
	/// Stops the <see cref="ManagementEventWatcher"/> and unsubscribes from
	/// <see cref="ItemsAdded"/>,
	/// <see cref="ItemsModified"/>, and
	/// <see cref="ItemsDeleted"/>.
	/// </summary>
	void Stop();

	/// <summary>
	/// Updates the query on the <see cref="ManagementEventWatcher"/>
	/// and maintains the <see cref="ItemsAdded"/>,
	/// <see cref="ItemsModified"/>, and
	/// <see cref="ItemsDeleted"/> event connections.
	/// </summary>
	/// <param name="query">Valid WMI query with interval.</param>
	void Update(string query);

	/// <summary>
	/// EventHandler for WMI connection that an object was added,
	/// such as it went online.
	/// </summary>
	public event EventArrivedEventHandler ItemsAdded;

	/// <summary>
	/// EventHandler for WMI connection that an object was modified,
	/// such as it is changed from offline to online.
	/// </summary>
	public event EventArrivedEventHandler ItemsModified;

	/// <summary>
	/// EventHandler for WMI connection that an object was deleted,
	/// such as it is disabled.
	/// </summary>
	public event EventArrivedEventHandler ItemsDeleted;
}
