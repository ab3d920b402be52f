/*
 * Public contract for a list that raises collection-change notifications and can reorder itself by
 * one property. The property is given either as a name or as a member-access expression, and the
 * sort runs either directly or as a task.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Prisarex.Extensions.WPF.V2.Interfaces;

public interface IObservableCollectionEx<T> : IList<T>, INotifyCollectionChanged
{
    new event NotifyCollectionChangedEventHandler CollectionChanged;
    
    void Sort(string propertyName, ListSortDirection direction);
    void Sort<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction);
    Task SortAsync(string propertyName, ListSortDirection direction);
    Task SortAsync<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction);
}
