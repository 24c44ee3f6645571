using System;
using System.Collections.Generic;
using System.Linq;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class DataSetUtilities
    {
        /// <summary>A DataView row-filter clause for a column having a value: quoted text, plain number, or "is null".</summary>
        public static string GetString4RowFilter(string columnName, object value)
        {
            if (value == null || value is DBNull) return "[" + columnName + "] is null";
            if (value is string s) return "[" + columnName + "]='" + s.Replace("'", "''") + "'";
            if (value is IFormattable f) return "[" + columnName + "]=" + f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            return "[" + columnName + "]='" + value.ToString().Replace("'", "''") + "'";
        }

        /// <summary>A DataView sort string over the fields, ascending: "[A], [B]".</summary>
        public static string GetSortString4DataView(List<string> fields)
        {
            return string.Join(", ", fields.Select(f => "[" + f + "]"));
        }
    }
}
