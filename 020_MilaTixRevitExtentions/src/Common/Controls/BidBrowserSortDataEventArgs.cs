using System;
using System.Collections.Generic;
using System.Data;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>For a host that sorts a browser's grid itself: the shown table, the empty table to fill, the sort fields and the row map to fill.</summary>
    public class BidBrowserSortDataEventArgs : EventArgs
    {
        public DataTable Table;
        public DataTable Temporary;
        public List<string> Fields;
        public Dictionary<DataRow, DataRow> NewOldRows;

        public BidBrowserSortDataEventArgs(DataTable table, DataTable temporary, List<string> fields, Dictionary<DataRow, DataRow> newOldRows)
        {
            Table = table;
            Temporary = temporary;
            Fields = fields;
            NewOldRows = newOldRows;
        }
    }
}
