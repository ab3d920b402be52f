/*
 * Internal contract for a comparer that can also reorder an ObservableCollectionEx by a named
 * property and direction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Prisarex.Extensions.WPF.V2.Models;

namespace Prisarex.Extensions.WPF.V2.Interfaces;

internal interface ICustomSortComparer<T> : IComparer<T>
{
    void Sort(ObservableCollectionEx<T> targetCollection, string propertyName, ListSortDirection direction);
}
