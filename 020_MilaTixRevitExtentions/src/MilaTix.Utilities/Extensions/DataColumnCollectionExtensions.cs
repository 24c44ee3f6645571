using System;
using System.Data;
using System.Linq;

namespace MilaTix.Utilities.Extensions
{
    public static class DataColumnCollectionExtensions
    {
        /// <summary>Whether a column of that name is in the collection; with ignoreCase the case of letters does not matter.</summary>
        public static bool Contains(this DataColumnCollection columns, string name, bool ignoreCase)
        {
            return columns.Cast<DataColumn>().Any(c => string.Equals(c.ColumnName, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }
    }
}
