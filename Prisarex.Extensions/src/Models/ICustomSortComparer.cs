/*
 * A comparer for T that can also reorder an ObservableCollectionEx in place by a named property
 * and direction.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Prisarex.Extensions.Models
{
    internal interface ICustomSortComparer<T> : IComparer<T>
    {
        void Sort(ObservableCollectionEx<T> targetCollection, string propertyName, ListSortDirection direction);
    }
}
