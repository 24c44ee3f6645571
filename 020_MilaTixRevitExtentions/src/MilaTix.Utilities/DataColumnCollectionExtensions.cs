using System.Data;
using System.Linq;

namespace MilaTix.Utilities
{
    public static class DataColumnCollectionExtensions
    {
        /// <summary>Whether a column of that name is there; with caseSensitive, only one of exactly that name.</summary>
        public static bool Contains(this DataColumnCollection columns, string name, bool caseSensitive) =>
            caseSensitive ? columns.Cast<DataColumn>().Any(c => c.ColumnName == name) : columns.Contains(name);
    }
}
