/*
 * Sorts an ObservableCollectionEx by a property that is looked up through reflection at run time.
 * Sort builds a fresh nested comparer whose constructor stores a comparison delegate for the given
 * property and direction, and Compare passes each pair of items to that delegate. The items are
 * ordered into a new array with LINQ and then written back into the collection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Prisarex.Extensions.V2;
using Prisarex.Extensions.WPF.V2.Interfaces;

namespace Prisarex.Extensions.WPF.V2.Models;

internal class CustomSortComparer<T> : ICustomSortComparer<T>
{
    public void Sort(ObservableCollectionEx<T> targetCollection, string propertyName, ListSortDirection direction)
    {
        InternalSorting internalSorting = new InternalSorting(propertyName, direction);
        // OrderBy is a stable sort, so items with equal keys keep their relative order. ToArray
        // completes the ordering before the collection is touched.
        T[] array = targetCollection.OrderBy(x => x, internalSorting).ToArray();
        targetCollection.SynchCollection(array, true);
    }

    internal void CustomSort(string propertyName, ListSortDirection direction)
    {
        // Descending order negates each result, so a 1 from CompareTo becomes -1. This also moves
        // nulls from first place to last.
        var dir = direction == ListSortDirection.Ascending ? 1 : -1;
        _myCompare = (a, b) => CompareTo(a, b, propertyName) * dir;
    }
    
    
    private static int CompareTo(object a, object b, string propertyName)
    {
        PropertyInfo propA = a.GetType().GetPropertyExtended(propertyName);
        object propValA = propA.GetValue(a, null);
        // A null value sorts before any non-null value, and two null values count as equal.
        object propValB = b.GetType().GetPropertyExtended(propertyName).GetValue(b, null);
        if (propValA == null) return propValB == null ? 0 : -1;
        
        if (propValB == null) return 1;

        Type compareType = Nullable.GetUnderlyingType(propA.PropertyType) ?? propA.PropertyType;
        MethodInfo methodCompareTo = compareType.GetMethod("CompareTo", new[]{compareType});
        if (methodCompareTo == null) return 0;
        

        var result = methodCompareTo.Invoke(propValA, new object[] { propValB })!;
        return Convert.ToInt32(result);
    }

    public int Compare(T x, T y)
    {
        return _myCompare(x, y);
    }

    private class InternalSorting : CustomSortComparer<T>
    {
        public InternalSorting(string propertyName, ListSortDirection direction)
        {
            CustomSort(propertyName, direction);
        }
    }

    protected delegate int TwoArgDelegate(T arg1, T arg2);
    private TwoArgDelegate? _myCompare = null; 
}
