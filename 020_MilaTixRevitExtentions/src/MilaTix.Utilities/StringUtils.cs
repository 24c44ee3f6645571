using System.Collections.Generic;

namespace MilaTix.Utilities
{
    public static class StringUtils
    {
        /// <summary>A copy of the list, or null for null.</summary>
        public static List<string> Clone(List<string> list)
        {
            return list == null ? null : new List<string>(list);
        }
    }
}
