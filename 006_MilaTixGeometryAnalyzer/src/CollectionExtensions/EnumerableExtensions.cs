/*
 * Null-tolerant helpers over sequences: emptiness checks that count null as empty, a for-each over
 * a snapshot of the items, and a distinct filter that keeps the first item of each key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MilaTix.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        public static bool IsNotEmpty<T>(this IEnumerable<T> source) => !source.IsEmpty();

        public static void ForEachExt<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null) return;
            // ToList snapshots the items first, so the action can change the source collection
            // without breaking the loop.
            foreach (var item in source.ToList()) action(item);
        }
        /// <summary>The items with distinct keys, the first of each key kept, in order.</summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            return items.Where(x => seen.Add(key(x)));
        }
    }
}
