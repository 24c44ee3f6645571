using System;
using System.Collections.Generic;
using System.Linq;

namespace MilaTix.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        public static void ForEachExt<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items.ToList()) action(item);
        }

        /// <summary>The items with distinct keys, the first of each key kept, in order.</summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            return items.Where(x => seen.Add(key(x)));
        }
    }
}
