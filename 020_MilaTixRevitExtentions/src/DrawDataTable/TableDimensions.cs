using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>
    /// The size of a table: column widths and row heights in feet (as drawn), the whole width and height and the
    /// height of one sheet of rows in millimetres on paper (as shown in the form).
    /// </summary>
    public class TableDimensions
    {
        public List<double> columnWidths = new List<double>();
        public List<double> rowHeights = new List<double>();
        public double tableWidth;
        public double tableHeight;
        public double heightRows;
    }
}
