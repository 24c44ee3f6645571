using System.Collections.Generic;
using System.Linq;

namespace MilaTix.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True when the collection exists and holds at least one item.
        /// </summary>
        public static bool IsNotEmpty<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }
    }
}
