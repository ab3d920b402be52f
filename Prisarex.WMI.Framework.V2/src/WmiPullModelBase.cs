using System.Collections.Generic;
using System.Management;
using Prisarex.Extensions.V2;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Pull model object which is updated upon model instantiation and
/// when Pull() is called.
/// </summary>
/// <typeparam name="TData">Model</typeparam>
/// <typeparam name="TDataModel">Model</typeparam>
/// <param name="ms">WMI connection</param>
/// <param name="isForwardOnly">when true, <see cref="Searcher"/>.Get() is designed to be forwarded only
/// for speed. However, if the rewindable feature is required, pass false.</param>
public abstract class WmiPullModelBase<TData, TDataModel>(
	ManagementScope ms,
	bool isForwardOnly = true)
	: WmiModelBase<TData, TDataModel>, IWmiPullModelBase<TData>
	where TDataModel : TData, new()
{
	private bool _disposed;

	/// <summary>
	/// Simple noun query to be added to the ObjectSearcher
	/// e.g. SELECT Property FROM Namespace.
	/// </summary>
	public string Query { get; set; }

	/// <summary>
	/// Management searcher class.
	/// </summary>
	public ManagementObjectSearcher Searcher { get; } = new ManagementObjectSearcher(
		ms,
		null,
		new EnumerationOptions
		{
			DirectRead = true,
			EnsureLocatable = false,
			EnumerateDeep = false,
			ReturnImmediately = true,
			Rewindable = !isForwardOnly
		});

	/// <inheritdoc/>
	public override void Update(int interval = 2)
	{
		// Refreshes the searcher's query from the builder so the next Pull() uses it; Update does
		// not enumerate results itself.
		if (Searcher == null) return;

		// With no builder set, whatever Query was assigned directly is reused.
		Query = QueryBuilder != null
			? QueryBuilder.Build()
			: Query;

		Searcher.Query = new ObjectQuery(Query);
	}

	/// <summary>
	/// Sets the searcher's query as <see cref="Update(int)"/> does; with <see cref="UpdateType.Pull"/>
	/// the results are then read at once through <see cref="Refresh"/>.
	/// </summary>
	public void Update(UpdateType updateType)
	{
		Update();
		if (updateType == UpdateType.Pull) Refresh();
	}

	/// <summary>
	/// Pulls search results when results where not enumerated in the constructor.
	/// This method repopulates results.
	/// </summary>
	public virtual void Pull()
	{
		if (Searcher == null) return;

		// Results are collected into a fresh list so Results is only replaced after a complete
		// enumeration.
		var results = new List<TData>();

		try
		{
			// With ReturnImmediately and no rewind, this collection can be walked once; a second
			// Get() re-runs the query.
			foreach (var obj in Searcher.Get())
			{
				var model = GetResult(obj);
				// Objects that GetResult cannot map are dropped rather than stored as null
				// entries.
				if (model != null)
					results.Add(model);
			}

			// If the query or enumeration throws, this line is skipped and the previous Results
			// stay in place.
			Results = results.ToArray();
		}
		catch
		{
		}
	}

	/// <inheritdoc/>
	public virtual void Refresh()
	{
		Pull();
	}

	/// <inheritdoc/>
	public override void Dispose(bool disposing)
	{
		if (_disposed)
			return;

		if (disposing)
		{
			Searcher?.Dispose();
		}

		base.Dispose(disposing);
		// Set after the base call so a repeated Dispose does nothing even when disposing was
		// false.
		_disposed = true;
	}

	~WmiPullModelBase()
	{
		Dispose(false);
	}
}
