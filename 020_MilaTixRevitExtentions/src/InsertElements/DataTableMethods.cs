using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.InsertElements
{
    /// <summary>The table of related elements an insertion works on.</summary>
    public static class DataTableMethods
    {
        /// <summary>
        /// One row per element (column "ElementObject"); each further column named by a parameter holds the value
        /// the element's inserted instance gets, as given by values (element → parameter name → value).
        /// </summary>
        public static DataTable GetRelatedElementsTable(IEnumerable<Element> elements, IDictionary<Element, IDictionary<string, object>> values = null)
        {
            var table = new DataTable("RelatedElements");
            table.Columns.Add(InsertElements.ElementInserRules.ElementObject_ColumnName, typeof(object));
            foreach (var element in elements)
            {
                var row = table.NewRow();
                row[0] = element;
                if (values != null && values.TryGetValue(element, out var parameters))
                    foreach (var p in parameters)
                    {
                        if (!table.Columns.Contains(p.Key)) table.Columns.Add(p.Key, typeof(object));
                        row[p.Key] = p.Value;
                    }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
