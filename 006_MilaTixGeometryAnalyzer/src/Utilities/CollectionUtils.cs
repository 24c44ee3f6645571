using System.Collections;
using System.Collections.Generic;

namespace MilaTix.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList(IList list) => list == null || list.Count == 0;
        public static bool IsNullOrEmpty<T>(ICollection<T> collection) => collection == null || collection.Count == 0;
        public static bool IsEmpty<T>(ICollection<T> collection) => collection != null && collection.Count == 0;
    }
}
