/*
 * Null-and-empty tests for collections; ListExtensions forwards its extension form of the IList
 * test to CollectionUtils, so both forms give the same answer.
 */
using System.Collections;
using System.Collections.Generic;

namespace MilaTix.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList(IList list) => list == null || list.Count == 0;
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection) => collection == null || collection.Count == 0;
        /// <summary>
        /// Unlike IsNullOrEmpty, this is false for null: only an existing collection with no items
        /// counts as empty.
        /// </summary>
        public static bool IsEmpty<T>(ICollection<T> collection) => collection != null && collection.Count == 0;
    }
}

namespace MilaTix.Utilities
{
    /// <summary>CollectionUtils.IsNullOrEmptyIList called on the list (CollectionUtils' own stays callable by 'using static').</summary>
    public static class ListExtensions
    {
        public static bool IsNullOrEmptyIList(this IList list) => CollectionUtils.IsNullOrEmptyIList(list);
    }
}
