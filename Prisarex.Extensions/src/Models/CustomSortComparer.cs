/*
 * Sorts an ObservableCollectionEx in place by a named property. Sort builds a fresh comparer
 * through the nested subclass, whose constructor sets the comparison delegate. It orders a
 * snapshot with the stable OrderBy and then syncs the collection to that order, so items are moved
 * rather than replaced. Each comparison reads the property on both items by reflection and calls
 * the property type's typed CompareTo, flipping the sign for descending order.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Prisarex.Extensions.Models
{
    internal class CustomSortComparer<T> : ICustomSortComparer<T>
    {
        private class InternalSorting : CustomSortComparer<T>
        {
            public InternalSorting(string propertyName, ListSortDirection direction)
            {
                CustomSort(propertyName, direction);
            }
        }

        protected delegate int TwoArgDelegate(T arg1, T arg2);

        /// <summary>
        /// Set only by CustomSort, which has to run before Compare is called.
        /// </summary>
        private TwoArgDelegate _myCompare;

        public void Sort(ObservableCollectionEx<T> targetCollection, string propertyName, ListSortDirection direction)
        {
            var sortOrder = new InternalSorting(propertyName, direction);

            var sortedCollection = targetCollection
                .OrderBy(x => x, sortOrder)
                .ToArray();

            targetCollection.SynchCollection(sortedCollection, true);
        }

        internal void CustomSort(string propertyName, ListSortDirection direction)
        {
            var dir = direction == ListSortDirection.Ascending ? 1 : -1;

            // The sign flip also applies to nulls, so they come first ascending and last
            // descending: Age values 30, null, 20 sort to null, 20, 30 ascending and to 30, 20,
            // null descending.
            _myCompare = (a, b) => (CompareTo(a, b, propertyName)) * (dir);
        }

        /// <summary>
        /// The property is looked up on each item's runtime type, including its interfaces, and
        /// must exist on both items. A type without a CompareTo taking its own type compares as
        /// equal, so such items keep their relative order under the stable sort.
        /// </summary>
        private static int CompareTo(Object a, Object b, string propertyName)
        {
            var propertyAInfo = a.GetType().GetPropertyExtended(propertyName);
            var valA = propertyAInfo.GetValue(a, null);

            var propertyBInfo = b.GetType().GetPropertyExtended(propertyName);
            var valB = propertyBInfo.GetValue(b, null);
            // Nulls compare equal to each other and sort before non-null values.
            if (valA == null) return valB == null ? 0 : -1;
            if (valB == null) return 1;

            var compareType = Nullable.GetUnderlyingType(propertyAInfo.PropertyType) ?? propertyAInfo.PropertyType;
            var compareToInfo = compareType.GetMethod("CompareTo", new[] { compareType });

            if (compareToInfo == null) return 0;

            var result = compareToInfo.Invoke(valA, new[] { valB });

            return Convert.ToInt32(result);
        }

        public int Compare(T x, T y)
        {
            return _myCompare(x, y);
        }
    }
}
