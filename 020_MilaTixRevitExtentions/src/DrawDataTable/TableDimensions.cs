using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>
    /// The table's size on paper: in millimetres for the form (whole table; the rows of one sheet), and the column
    /// widths and row heights in feet for drawing.
    /// </summary>
    public class TableDimensions
    {
        public double tableWidth;
        public double tableHeight;
        public double heightRows;
        public List<double> columnWidths = new List<double>();
        public List<double> rowHeights = new List<double>();
    }
}
