using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Prisarex.Extensions.V2;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// WMI push/push monitoring wrapper that can be used for most
/// ManagementObjects.
/// </summary>
/// <typeparam name="TData">Model</typeparam>
/// <param name="ms">WMI namespace scope</param>
public abstract class WmiPushModelBase<TData, TDataModel>(ManagementScope ms)
    : WmiModelBase<TData, TDataModel>, IWmiPushModelBase<TData>
where TDataModel : TData, new()
{
    /// <summary>
    /// Kept because the watcher is built later in CreateWatcher, not in the constructor.
    /// </summary>
    private readonly ManagementScope _ms = ms;
    /// <summary>
    /// Maps an incoming model to the entry already in Results; null means no match.
    /// </summary>
    private Func<TData, TData> _matchEvaluationFunc;
    private bool _disposed;

    /// <summary>
    /// Simple noun query to be added to the ObjectSearcher
    /// e.g. SELECT Property FROM Namespace.
    /// </summary>
    internal string Query { get; set; }

    /// <summary>
    /// Null until CreateWatcher runs; Start and Stop tolerate that, Update does not.
    /// </summary>
    internal IWmiEventWatcher EventWatcher { get; private set; }

    #region Event Declarations

    /// <summary>
    /// Delegate Event Handler
    /// </summary>
    public delegate void ItemChangedEventHandler(TData sender, EventArrivedEventArgs e);

    public event ItemChangedEventHandler ItemsAdded;
    private void OnItemsAdded(TData sender, EventArrivedEventArgs e)
    {
        ItemsAdded?.Invoke(sender, e);
    }

    public event ItemChangedEventHandler ItemsModified;
    private void OnItemsModified(TData sender, EventArrivedEventArgs e)
    {
        ItemsModified?.Invoke(sender, e);
    }

    public event ItemChangedEventHandler ItemsDeleted;
    private void OnItemsDeleted(TData sender, EventArrivedEventArgs e)
    {
        ItemsDeleted?.Invoke(sender, e);
    }

    #endregion

    /// <summary>
    /// Method to create watchers and set event handlers.
    /// </summary>
    /// <param name="getMatchFunc">A function that is supplied a TData model.
    /// This function must find a match in <see cref="WmiModelBase{TData,TModel}.Results"/>
    /// and return the match otherwise return null.</param>
    public void CreateWatcher(Func<TData, TData> getMatchFunc)
    {
        _matchEvaluationFunc = getMatchFunc;
        // QueryBuilder must be set and built as a push query, since the watcher needs the WITHIN
        // event query.
        Query = QueryBuilder.Build();

        EventWatcher = new WmiEventWatcher(_ms, Query);
        // The sender is the WMI object the watcher passes on; a non-ManagementBaseObject becomes
        // null and is ignored.
        EventWatcher.ItemsAdded += (s, e) => AddItem(s as ManagementBaseObject);
        EventWatcher.ItemsModified += (s, e) => ModifyItem(s as ManagementBaseObject);
        EventWatcher.ItemsDeleted += (s, e) => RemoveItem(s as ManagementBaseObject);
    }

    /// <inheritdoc/>
    public override void Update(int interval = 2)
    {
        // A config with no properties toggles nothing; only the WITHIN interval changes.
        QueryBuilder?.Update(new object(), interval);
        Query = QueryBuilder != null
            ? QueryBuilder.Build()
            : Query;

        // The watcher is stopped before the query is swapped and restarted afterwards, so no
        // events arrive under a half-changed query.
        Stop();
        EventWatcher.Update(Query);
        Start();
    }

    /// <summary>
    /// Start the WMI connections to begin processing.
    /// </summary>
    public void Start()
    {
        EventWatcher?.Start();
    }

    /// <summary>
    /// Stop the WMI connections
    /// </summary>
    public void Stop()
    {
        EventWatcher?.Stop();
    }

    /// <summary>
    /// Transform the object, add it to <see cref="WmiModelBase{TData,TModel}.Results"/>, and raise a 
    /// notify event if it matches the filter as defined in <see cref="CreateWatcher"/>.
    /// </summary>
    private void AddItem(ManagementBaseObject obj)
    {
        if (obj == null) return;

        var instance = Get(obj);
        if(instance == null) return;

        // Results is copied and reassigned rather than mutated, so readers holding the old array
        // keep a stable snapshot.
        var results = Results.ToList();
        results.Add(instance);
        Results = results.ToArray();

        // The item is stored even when the match function finds nothing; the event is raised only
        // when it returns a match.
        var match = _matchEvaluationFunc(instance);
        if (match != null)
        {
            OnItemsAdded(instance, null);
        }
    }

    /// <summary>
    /// Transform the object, find it in <see cref="WmiModelBase{TData,TModel}.Results"/>, replace it,
    /// and raise a notify event if it matches the filter as defined in <see cref="CreateWatcher"/>. Otherwise
    /// add it <see cref="AddItem"/>.
    /// </summary>
    private void ModifyItem(ManagementBaseObject obj)
    {
        if (obj == null || _matchEvaluationFunc == null) return;

        var instance = Get(obj);
        if (instance == null) return;

        // A match means the object is already tracked; no match means it is new and is added
        // instead.
        var match = _matchEvaluationFunc(instance);
        if (match != null)
        {
            var results = Results.ToList();
            var index = results.IndexOf(match);

            // A match that is no longer in Results is ignored without adding it.
            if (index == -1) return;

            // Replaced in place, unlike Add and Remove which assign a new array.
            Results[index] = instance;
            // The event carries the old matched entry, not the new instance.
            OnItemsModified(match, null);
        }
        else
        {
            AddItem(obj);
        }
    }

    /// <summary>
    /// Transform the object, find it in <see cref="WmiModelBase{TData,TModel}.Results"/>, remove it,
    /// and raise a notify event if it matches the filter as defined in <see cref="CreateWatcher"/>.
    /// </summary>
    private void RemoveItem(ManagementBaseObject obj)
    {
        if (obj == null || _matchEvaluationFunc == null) return;

        var instance = Get(obj);
        if (instance == null) return;

        var match = _matchEvaluationFunc(instance);
        // Objects not found in Results raise no delete event and change nothing.
        if (match == null) return;

        var items = Results.ToList();
        items.Remove(match);
        Results = items.ToArray();
        OnItemsDeleted(match, null);
    }

    /// <inheritdoc/>
    public override void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            EventWatcher?.Dispose();
        }

        base.Dispose(disposing);
        _disposed = true;
    }

    ~WmiPushModelBase()
    {
        // Only the base cleanup runs here; the watcher is disposed only from an explicit Dispose
        // call.
        Dispose(false);
    }

}
