using System.Collections;
using System.Collections.ObjectModel;

namespace Prisarex.Extensions.V2;

/// <summary>
///     Class CollectionExtensions.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>Applies the specified predicate.</summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="items">The items.</param>
    /// <param name="predicate">The predicate.</param>
    public static void Apply<T>(this IEnumerable<T> items, Action<T> predicate)
    {
        // The sequence is copied first, so the action may add to or remove from the source
        // collection without breaking the enumeration.
        foreach (var item in items.ToArray())
        {
            predicate(item);
        }
    }

    /// <summary>Applies the asynchronous asynchronous.</summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="items">The items.</param>
    /// <param name="predicate">The predicate.</param>
    public static async Task ApplyAsync<T>(this IEnumerable<T> items, Func<T, Task> predicate)
    {
        // Items are awaited one at a time in order; the copy taken first lets each callback change
        // the source collection.
        foreach (var item in items.ToArray())
        {
            await predicate(item);
        }
    }

    /// <summary>Adds the range.</summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="items">The items.</param>
    /// <param name="collection">The collection.</param>
    public static void AddRange<T>(this ICollection<T> items, IEnumerable<T> collection)
    {
        collection.Apply(items.Add);
    }

    /// <summary>Removes the range.</summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="items">The items.</param>
    /// <param name="collection">The collection.</param>
    public static void RemoveRange<T>(this ICollection<T> items, IEnumerable<T> collection)
    {
        // Items not present are ignored, and a duplicate in the collection removes one more
        // matching occurrence.
        collection.Apply(p => items.Remove(p));
    }

    /// <summary>
    ///     Compares to.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">The source.</param>
    /// <param name="target">The target.</param>
    /// <returns><c>true</c> if the collections differ, <c>false</c> otherwise.</returns>
    public static bool CompareTo<T>(this IEnumerable<T>? source, IEnumerable<T>? target)
    {
        // A null on either side counts as "not different", so null against a non-empty list
        // returns false.
        if (source == null || target == null)
        {
            return false;
        }

        var src = source.ToArray();
        var dest = target.ToArray();

        // Except works as a set, so duplicates and order are ignored: {1,1,2} and {2,1} compare as
        // equal.
        return src.Except(dest).Any() || dest.Except(src).Any();
    }

    /// <summary>
    ///     Synches the collection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">The source.</param>
    /// <param name="updated">The updated.</param>
    public static void SynchCollection<T>(this ICollection<T>? source, IEnumerable<T>? updated)
    {
        // A null update leaves the collection untouched; it is not treated as a request to clear
        // it.
        var updatedCollection = updated?.ToHashSet();

        if (updatedCollection == null)
        {
            return;
        }

        // Removals happen before additions, so items kept in both sets are never removed and
        // re-added.
        var toRemove = source.Except(updatedCollection).ToHashSet();
        if (toRemove.Count > 0)
        {
            source.RemoveRange(toRemove);
        }

        // Computed after the removals, so it sees the already trimmed collection.
        var toAdd = updatedCollection.Except(source).ToHashSet();
        if (toAdd.Count == 0)
        {
            return;
        }

        source.AddRange(toAdd);
    }

    /// <summary>
    ///     Synches the collection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">The source.</param>
    /// <param name="updatedCollection">The updated collection.</param>
    /// <param name="canSort">if set to <c>true</c> [can sort].</param>
    public static void SynchCollection<T>(this ObservableCollection<T> source, IList<T>? updatedCollection,
        bool canSort = false)
    {
        // Set membership is synchronised first; the reordering below relies on every updated item
        // already being present.
        source.SynchCollection(updatedCollection?.AsEnumerable());

        if (!canSort || updatedCollection == null)
        {
            return;
        }

        // Reached only when canSort is true, and the synchronisation above has returned without
        // change if the list is null.
        var candidates = updatedCollection.Distinct().ToArray();

        for (var updatedIndex = 0; updatedIndex < candidates.Length; updatedIndex++)
        {
            // With duplicates in the list, IndexOf finds the first match, so positions can differ
            // from the input.
            var sourceIndex = source.IndexOf(candidates[updatedIndex]);

            // Each Move fixes one position from the front, so after the pass the order follows the
            // updated list.
            if (sourceIndex != updatedIndex)
            {
                source.Move(sourceIndex, updatedIndex);
            }
        }
    }

    /// <summary>
    ///     Synchs the collection asynchronous.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">The source.</param>
    /// <param name="updatedCollection">The updated collection.</param>
    public static Task SynchCollectionAsync<T>(this ICollection<T>? source, IEnumerable<T>? updatedCollection)
    {
        // The work runs on a thread-pool thread, so ObservableCollection change notifications are
        // raised off the caller's thread.
        return Task.Run(() => { source.SynchCollection(updatedCollection); });
    }

    /// <summary>
    ///     Synchs the collection asynchronous.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">The source.</param>
    /// <param name="updatedCollection">The updated collection.</param>
    /// <param name="canSort">if set to <c>true</c> [can sort].</param>
    public static Task SynchCollectionAsync<T>(this ObservableCollection<T>? source, IList<T>? updatedCollection,
        bool canSort = false)
    {
        return Task.Run(() => { source.SynchCollection(updatedCollection, canSort); });
    }

    /// <summary>Populates the collection.</summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="collection">The collection.</param>
    /// <param name="range">The range.</param>
    /// <returns>ICollection&lt;T&gt;.</returns>
    public static ICollection<T> PopulateFrom<T>(this ICollection<T> collection, Array range)
    {
        // Elements that are not of type T, including nulls, are skipped without an error.
        range.OfType<T>().Apply(collection.Add);
        return collection;
    }

    /// <summary>Populates the collection.</summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="collection">The collection.</param>
    /// <param name="range">The range.</param>
    /// <returns>ICollection&lt;T&gt;.</returns>
    public static ICollection<T> PopulateFrom<T>(this ICollection<T> collection, IEnumerable<T> range)
    {
        range.Apply(collection.Add);
        return collection;
    }

    /// <summary>
    ///     Determines whether [is empty] [the specified collection].
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="collection">The collection.</param>
    /// <returns><c>true</c> if [is empty] [the specified collection]; otherwise, <c>false</c>.</returns>
    public static bool IsEmpty<T>(this ObservableCollection<T> collection)
    {
        return !collection.Any();
    }

    /// <summary>
    ///     To the observable collection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="enumerable">The enumerable.</param>
    /// <returns>ObservableCollection&lt;T&gt;.</returns>
    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
    {
        return new ObservableCollection<T>(enumerable);
    }

    /// <summary>
    ///     Gets the enumerated type.
    /// </summary>
    /// <param name="enumerable">The enumerable.</param>
    /// <returns>type.</returns>
    public static Type? GetEnumeratedType(this IEnumerable enumerable)
    {
        // The first generic argument of the concrete runtime type is used: List<int> gives int,
        // while an array or a non-generic collection gives null.
        var types = enumerable.GetType().GetGenericArguments();

        return types.Any() ? types.First() : null;
    }

    /// <summary>
    ///     Gets the enumerated type.
    /// </summary>
    /// <param name="enumerable">The enumerable.</param>
    /// <returns>type.</returns>
    public static Type? GetEnumeratedType<T>(this IEnumerable<T> enumerable)
    {
        return GetEnumeratedType((IEnumerable)enumerable);
    }
}
