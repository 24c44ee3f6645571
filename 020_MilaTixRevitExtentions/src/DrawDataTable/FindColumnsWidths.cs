using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>Measures a table's texts: widths of its columns, heights of its rows and of the whole.</summary>
    public static class FindColumnsWidths
    {
        internal const double DefaultTextSize = 2.5 / 304.8;

        /// <summary>
        /// data: the header row, the data rows and, when a field is totalled, the total row. rows: how many entries
        /// of data count for the height (with maximumNumberIsOn: the header and that many rows, the height of one
        /// sheet, given as heightRows). rowHeightFactor: a row's height in text heights per line.
        /// </summary>
        public static TableDimensions calculateTableDimmensions(Document document, Graphics graphics, List<List<string>> data, TableTextTypes textTypes,
            string rowHeightFactor, int rows, bool maximumNumberIsOn, List<DataFormattingSettings> formatting)
        {
            double factor;
            if (!double.TryParse(rowHeightFactor, NumberStyles.Float, CultureInfo.CurrentCulture, out factor) || factor <= 0)
                factor = 1;
            bool hasTotal = formatting.Any(f => !f.hidden && f.calculateTotal);
            TableDimensions dimensions = new TableDimensions();
            int columns = data.Count == 0 ? 0 : data.Max(r => r.Count);
            for (int c = 0; c < columns; c++)
                dimensions.columnWidths.Add(0);
            for (int r = 0; r < data.Count; r++)
            {
                double size = TextSize(TypeOfRow(textTypes, r, data.Count, hasTotal));
                int lines = 1;
                for (int c = 0; c < data[r].Count; c++)
                {
                    string[] textLines = (data[r][c] ?? string.Empty).Split('\n');
                    lines = Math.Max(lines, textLines.Length);
                    double width = textLines.Max(l => TextWidth(graphics, l, size)) + size;
                    dimensions.columnWidths[c] = Math.Max(dimensions.columnWidths[c], width);
                }
                dimensions.rowHeights.Add(lines * size * factor);
            }
            double widthFeet = dimensions.columnWidths.Sum();
            int counted = Math.Min(maximumNumberIsOn ? rows + 1 : rows, dimensions.rowHeights.Count);
            double heightFeet = dimensions.rowHeights.Take(counted).Sum();
            dimensions.tableWidth = Math.Round(widthFeet * 304.8, 1);
            dimensions.tableHeight = Math.Round(dimensions.rowHeights.Sum() * 304.8, 1);
            dimensions.heightRows = Math.Round(heightFeet * 304.8, 1);
            return dimensions;
        }

        internal static TextNoteType TypeOfRow(TableTextTypes textTypes, int row, int rowCount, bool hasTotal)
        {
            if (row == 0)
                return textTypes.headerType;
            if (hasTotal && row == rowCount - 1)
                return textTypes.footerType;
            return textTypes.textType;
        }

        /// <summary>The height of the type's letters on paper, in feet.</summary>
        internal static double TextSize(TextNoteType type)
        {
            Parameter size = type != null ? type.get_Parameter(BuiltInParameter.TEXT_SIZE) : null;
            return size != null && size.AsDouble() > 0 ? size.AsDouble() : DefaultTextSize;
        }

        private static double TextWidth(Graphics graphics, string text, double size)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            if (graphics == null)
                return text.Length * size * 0.6;
            using (Font font = new Font(FontFamily.GenericSansSerif, 100, GraphicsUnit.Pixel))
                return graphics.MeasureString(text, font).Width / 100 * size;
        }
    }
}
