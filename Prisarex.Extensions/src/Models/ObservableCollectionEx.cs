/*
 * An ObservableCollection that sorts itself in place and delivers CollectionChanged to each
 * subscriber on the right thread. Sorting goes through a CustomSortComparer, which reorders items
 * by Move operations. The overriding CollectionChanged event replaces the base one, and
 * OnCollectionChanged raises it handler by handler. A handler whose target is a DispatcherObject
 * owned by another thread runs on that object's dispatcher; any other handler runs on the raising
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Prisarex.Extensions.Models
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>, IObservableCollectionEx<T>
    {
        public override event NotifyCollectionChangedEventHandler CollectionChanged; 

        private readonly ICustomSortComparer<T> _sortComparer;

        public ObservableCollectionEx()
        {
            _sortComparer = new CustomSortComparer<T>();
        }

        public ObservableCollectionEx(IEnumerable<T> collection)
            : this()
        {
            // AddRange adds the items one at a time through Add, so each addition raises its own
            // notification.
            this.AddRange(collection);
        }      

        public void Sort(string propertyName, ListSortDirection direction)
        {
            // An empty collection returns at once; otherwise the name is resolved against each
            // item's runtime type.
            if (!this.Any()) return;

            _sortComparer.Sort(this, propertyName, direction);
        }

        public void Sort<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction)
        {
            if (!this.Any()) return;

            // The member name is read from the lambda body, so x => x.Name sorts by Name.
            Sort(expression.GetPropertyName(), direction);
        }       

        public Task SortAsync(string propertyName, ListSortDirection direction)
        {
            // Sort runs on the calling thread; notifications reach DispatcherObject subscribers through
            // their own dispatcher below.
            this.Sort(propertyName, direction);
            return Task.FromResult<object>(null);
        }

        public Task SortAsync<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction)
        {
            this.Sort(expression, direction);
            return Task.FromResult<object>(null);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // BlockReentrancy marks the collection busy for the whole dispatch, so
            // ObservableCollection's reentrancy check applies to changes made from inside a
            // handler.
            using (BlockReentrancy())
            {
                var eventHandler = CollectionChanged;

                if (eventHandler == null) return;

                // Each handler is dispatched separately, so one event can serve subscribers owned
                // by different threads.
                var delegates = eventHandler.GetInvocationList();

                // Walk through invocation list
                foreach (var @delegate in delegates)
                {
                    var handler = (NotifyCollectionChangedEventHandler)@delegate;

                    var dispatcherObject = handler.Target as DispatcherObject;

                    // Dispatcher.Invoke is synchronous: this thread waits at DataBind priority
                    // until the owning thread has run the handler, and an exception from the
                    // handler surfaces here.
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        // If the subscriber is a DispatcherObject and different thread
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                    }
                    else
                    {
                        // Execute handler as is
                        handler(this, e);
                    }
                }
            }
        }
    }
}
