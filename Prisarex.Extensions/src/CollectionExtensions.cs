/*
 * Extension helpers for sequences and lists. They run an action per element, add and remove in
 * bulk, compare two sequences as sets, and bring a list's contents, and optionally its order, into
 * line with another sequence. The sync removes items missing from the new sequence and appends
 * items not yet present. For observable collections it can then move items so their order matches,
 * which raises Move notifications rather than replacing items. The async variants only wrap the
 * sync in Task.Run. Further helpers build or test observable collections and read the first
 * generic argument of a sequence's runtime type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Prisarex.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Runs the action on each element in enumeration order; an exception thrown by the action
        /// ends the loop there.
        /// </summary>
        public static void Apply<T>(this IEnumerable<T> items, Action<T> predicate)
        {
            foreach (var item in items)
            {
                predicate(item);
            }
        }

        public static void AddRange<T>(this IList<T> items, IEnumerable<T> collection)
        {
            collection.Apply(items.Add);
        }

        /// <summary>
        /// Removes one occurrence per element of collection through the list's Remove; elements
        /// that are not present are ignored.
        /// </summary>
        public static void RemoveRange<T>(this IList<T> items, IEnumerable<T> collection)
        {
            collection.Apply(p => items.Remove(p));
        }

        /// <summary>
        /// Returns true when either sequence has an element the other lacks, and false when both
        /// hold the same distinct elements or either is null. Counts and order are ignored: {1,1,2}
        /// against {2,1} gives false, while {1,2} against {1,3} gives true.
        /// </summary>
        public static bool CompareTo<T>(this IEnumerable<T> source, IEnumerable<T> target)
        {
            if (source == null || target == null) return false;

            var sourceCol = source.ToArray();
            var targetCol = target.ToArray();

            return sourceCol.Except(targetCol).Any() || targetCol.Except(sourceCol).Any();
        }

        /// <summary>
        /// Items of source absent from the update are removed, then items of the update still
        /// absent are appended in their order, and items in both keep their place. Example: source
        /// [A,B,C] with update [C,D,A] drops B to give [A,C] and appends D to give [A,C,D]. A null
        /// update leaves source unchanged.
        /// </summary>
        public static void SynchCollection<T>(this IList<T> source, IEnumerable<T> updatedCollection)
        {
            if (updatedCollection == null) return;
            
            var updatedIList = updatedCollection.ToArray();
            // Materialized before RemoveRange, because the lazy Except would otherwise read source
            // while it is being changed.
            var removedCollection = source.Except(updatedIList).ToArray();

            source.RemoveRange(removedCollection);

            // Computed after the removals, against the trimmed source; Except also collapses
            // duplicates within the update.
            var newCollection = updatedIList.Except(source).ToArray();

            source.AddRange(newCollection);
        }

        public static void SynchCollection<T>(this ObservableCollection<T> source, IList<T> updatedCollection, bool canSort = false)
        {
            // AsEnumerable makes this call bind to the IList overload above; passing the IList
            // directly would select this overload again.
            source.SynchCollection(updatedCollection.AsEnumerable());

            if (!canSort || updatedCollection == null) return;

            var candidates = updatedCollection.Distinct().ToArray();
            for (var newIndex = 0; newIndex < candidates.Length; newIndex++)
            {
                // Trace: source [B,A,C] after the sync, candidates [A,B,C]. A sits at index 1, so
                // Move(1,0) gives [A,B,C], and B and C are then already in place. Earlier slots
                // are settled first, so each move shifts only items not yet placed.
                var oldIndex = source.IndexOf(candidates[newIndex]);

                if (oldIndex == newIndex) continue;

                source.Move(oldIndex, newIndex);
            }
        }

        /// <summary>
        /// Runs the sync on a thread-pool thread; the task completes when the sync ends and carries
        /// any exception it throws.
        /// </summary>
        public static Task SynchCollectionAsync<T>(this IList<T> source, IEnumerable<T> updatedCollection)
        {
            return Task.Run(() => source.SynchCollection(updatedCollection));
        }

        /// <summary>
        /// The collection changes on the pool thread, so its CollectionChanged notifications are
        /// raised there.
        /// </summary>
        public static Task SynchCollectionAsync<T>(this ObservableCollection<T> source, IList<T> updatedCollection, bool canSort = false)
        {
            return Task.Run(() => source.SynchCollection(updatedCollection, canSort));
        }

        public static IList<T> PopulateFrom<T>(this IList<T> collection, Array range)
        {
            // OfType keeps only elements that are T, dropping nulls and elements of other types;
            // the same list is returned for chaining.
            range.OfType<T>().Apply(collection.Add);

            return collection;
        }

        public static IList<T> PopulateFrom<T>(this IList<T> collection, IEnumerable<T> range)
        {
            range.Apply(collection.Add);

            return collection;
        }

        public static bool IsEmpty<T>(this ObservableCollection<T> collection)
        {
            return !collection.Any();
        }

        /// <summary>
        /// Uses the runtime type, so only a closed ObservableCollection&lt;T&gt; qualifies; a
        /// subclass such as ObservableCollectionEx&lt;T&gt; gives false, and so does null.
        /// </summary>
        public static bool IsObservableCollection(this object candidate)
        {
            if (candidate == null) return false;

            var myType = candidate.GetType();

            return myType.IsObservableCollection();
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
        {
            return new ObservableCollection<T>(enumerable);
        }

        public static Type GetEnumeratedType(IEnumerable enumerable)
        {
            // List<int> gives int, Dictionary<string,int> gives string, and an int[] or a
            // non-generic collection gives null.
            var types = enumerable.GetType().GetGenericArguments();

            return !types.Any()
                ? null // Type is Array
                   : types.First(); // type is IEnumerable<T>;
        }

        /// <summary>
        /// Goes by the runtime type, not by T: an IEnumerable&lt;int&gt; that is really an int[]
        /// gives null.
        /// </summary>
        public static Type GetEnumeratedType<T>(this IEnumerable<T> enumerable)
        {
            return GetEnumeratedType((IEnumerable)enumerable);
        }
    }
}
