using System;
using System.Collections.Generic;
using System.Linq;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class DataSetUtilities
    {
        /// <summary>A row's value as a bool: false when the column is missing, empty or not a truth value.</summary>
        public static bool GetValueBool(this System.Data.DataRow row, string columnName)
        {
            if (row == null || !row.Table.Columns.Contains(columnName)) return false;
            var value = row[columnName];
            if (value is bool b) return b;
            return value != null && !(value is DBNull) && bool.TryParse(value.ToString(), out b) && b;
        }

        /// <summary>A DataView row-filter clause for a column having a value: quoted text, plain number, or "is null".</summary>
        public static string GetString4RowFilter(string columnName, object value)
        {
            if (value == null || value is DBNull) return "[" + columnName + "] is null";
            if (value is string s) return "[" + columnName + "]='" + s.Replace("'", "''") + "'";
            if (value is IFormattable f) return "[" + columnName + "]=" + f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            return "[" + columnName + "]='" + value.ToString().Replace("'", "''") + "'";
        }
    
        /// <summary>A DataView sort string: the fields ascending, in order.</summary>
        public static string GetSortString4DataView(List<string> fields) =>
            string.Join(", ", (fields ?? new List<string>()).Select(f => "[" + f + "] ASC"));

        /// <summary>A tree node's path (its grouping tags) as row-filter conditions.</summary>
        public static List<KeyValue> GetKeyValueList4RowFilter(List<BidBrowserTreeViewTag> tags) =>
            tags.Where(t => t != null).Select(t => new KeyValue(t.FieldName, t.FieldValue == null ? "" : t.FieldValue.ToString())).ToList();
    }
}
