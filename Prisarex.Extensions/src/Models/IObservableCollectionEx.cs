/*
 * A list with change notifications that can sort itself by a property, given either as a name or
 * as a member lambda such as x => x.Name, with Task-returning variants of both.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace Prisarex.Extensions.Models
{
    public interface IObservableCollectionEx<T> : IList<T>, INotifyCollectionChanged
    {
        void Sort(string propertyName, ListSortDirection direction);
        void Sort<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction);
        Task SortAsync(string propertyName, ListSortDirection direction);
        Task SortAsync<TProperty>(Expression<Func<T, TProperty>> expression, ListSortDirection direction);
    }
}
