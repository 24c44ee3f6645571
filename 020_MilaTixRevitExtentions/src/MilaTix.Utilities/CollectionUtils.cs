using System.Collections;

namespace MilaTix.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList(IList list)
        {
            return list == null || list.Count == 0;
        }
    }
}
