using System.Collections.Generic;

namespace MilaTix.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList<T>(IList<T> list) => list == null || list.Count == 0;
    }
}
