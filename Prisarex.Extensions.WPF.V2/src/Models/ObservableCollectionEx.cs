/*
 * Observable list that can sort itself by a property and hands each change notification to every
 * subscriber, on that subscriber's own dispatcher thread when needed. Every sort method delegates
 * to the reflective comparer. The async variants run the same synchronous sort on a scheduler
 * chosen when the call is made.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Prisarex.Extensions.V2;
using Prisarex.Extensions.WPF.V2.Interfaces;

namespace Prisarex.Extensions.WPF.V2.Models;

public class ObservableCollectionEx<T> : ObservableCollection<T>, IObservableCollectionEx<T>
{
    /// <summary>
    /// Overriding the event gives this class its own handler list, and OnCollectionChanged reads
    /// that list instead of the base one.
    /// </summary>
    public override event NotifyCollectionChangedEventHandler? CollectionChanged;

    private readonly ICustomSortComparer<T> _sortComparer;
    
    public ObservableCollectionEx()
    {
        _sortComparer = new CustomSortComparer<T>();
    }

    public ObservableCollectionEx(IEnumerable<T> collection) : this()
    {
        this.AddRange(collection);
    }

    public void Sort(string propertyName, ListSortDirection direction)
    {
        // An empty collection returns early, so no comparer is built and no property is looked up.
        if (!this.Any()) return;
        
        _sortComparer.Sort(this, propertyName, direction);
    }

    public void Sort<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction)
    {
        if (!this.Any()) return;
        // The expression is reduced to a property name and the string overload does the work, so
        // both paths sort the same way.
        var name = ModelExtensions.GetPropertyName(expression);
        Sort(name, direction);
    }
    

    public Task SortAsync(string propertyName, ListSortDirection direction)
    {
        // The sort runs on the caller's synchronization context when there is one; otherwise it runs
        // on a thread-pool thread, and notifications go through the per-handler dispatch in OnCollectionChanged.
        return Task.Factory.StartNew(() =>
        {
            Sort(propertyName, direction);
        }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, CallerScheduler());
    }

    public Task SortAsync<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction)
    {
        return Task.Factory.StartNew(() =>
        {
            Sort(expression, direction);
        }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, CallerScheduler());
    }

    private static TaskScheduler CallerScheduler()
    {
        return SynchronizationContext.Current != null
            ? TaskScheduler.FromCurrentSynchronizationContext()
            : TaskScheduler.Default;
    }


    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        using (BlockReentrancy())
        {
            // Copying the event into a local takes a snapshot, so subscribers that are added or
            // removed during dispatch don't affect this round.
            var eventHandler = CollectionChanged;
            if (eventHandler == null)
                return;

            Delegate[] delegates = eventHandler.GetInvocationList();
            //CollectionViewSource, ItemsControl are not thread safe, and must be invoked from UI thread — WPF
            foreach (NotifyCollectionChangedEventHandler handler in delegates)
            {
                // A handler whose target is a DispatcherObject is called on that object's thread.
                // Every other handler, including a static one with a null target, is called on the
                // current thread.
                DispatcherObject? dispatcherObject = handler.Target as DispatcherObject;
                if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                {
                    // Invoke blocks until the handler returns, so handlers run one after another
                    // and the caller waits for all of them.
                    dispatcherObject.Dispatcher.Invoke(
                        DispatcherPriority.DataBind,
                        handler,
                        this,
                        e);
                }
                else
                {
                    handler(this, e);
                }
            }
        }
    }
}
