using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>
    /// Sizes the table: each column as wide as its longest line (measured in the grid's font, scaled to the text
    /// type's size and width factor) plus a margin; each row as high as its lines times the row-height factor.
    /// </summary>
    public static class FindColumnsWidths
    {
        private const double FeetToMm = 304.8;

        /// <param name="rows">How many rows (header included) the height counts; with maximumNumberIsOn the body rows of one sheet.</param>
        public static TableDimensions calculateTableDimmensions(Document document, Graphics g, List<List<string>> data, TableTextTypes textTypes,
            string rowHeightFactorText, int rows, bool maximumNumberIsOn, List<DataFormattingSettings> formatting)
        {
            if (!double.TryParse(rowHeightFactorText, NumberStyles.Float, CultureInfo.CurrentCulture, out var factor) || factor <= 0) factor = 1;
            bool hasTotal = formatting.Any(f => !f.hidden && f.calculateTotal);
            var dims = new TableDimensions();
            int columns = data.Count == 0 ? 0 : data.Max(r => r.Count);
            using (var font = new Font(FontFamily.GenericSansSerif, 10f, GraphicsUnit.Pixel))
            {
                for (int c = 0; c < columns; c++)
                {
                    double width = 0;
                    for (int r = 0; r < data.Count; r++)
                    {
                        var type = TypeOfRow(textTypes, r, data.Count, hasTotal);
                        var text = c < data[r].Count ? data[r][c] ?? "" : "";
                        foreach (var line in text.Split('\n'))
                            width = Math.Max(width, g.MeasureString(line, font).Width / font.Size * TextSize(type) * WidthFactor(type));
                        width = Math.Max(width, TextSize(type));
                    }
                    dims.columnWidths.Add(width + 2 * TextSize(TypeOfRow(textTypes, 1, data.Count, hasTotal)));
                }
            }
            for (int r = 0; r < data.Count; r++)
            {
                var type = TypeOfRow(textTypes, r, data.Count, hasTotal);
                int lines = data[r].Count == 0 ? 1 : data[r].Max(t => (t ?? "").Split('\n').Length);
                dims.rowHeights.Add(lines * TextSize(type) * factor);
            }
            dims.tableWidth = Mm(dims.columnWidths.Sum());
            if (maximumNumberIsOn)
            {
                dims.heightRows = Mm(dims.rowHeights.Take(1 + rows).Sum());
                dims.tableHeight = dims.heightRows;
            }
            else
                dims.tableHeight = Mm(dims.rowHeights.Take(rows).Sum());
            return dims;
        }

        /// <summary>The header type for row 0, the footer type for a total row, else the value type.</summary>
        internal static TextNoteType TypeOfRow(TableTextTypes types, int row, int rowCount, bool hasTotal)
        {
            if (row == 0) return types.headerType;
            if (hasTotal && row == rowCount - 1) return types.footerType;
            return types.textType;
        }

        /// <summary>The height of the type's letters on paper (feet) and their width factor.</summary>
        internal static double TextSize(TextNoteType type) => type.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
        internal static double WidthFactor(TextNoteType type) => type.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();

        private static double Mm(double feet) => Math.Round(feet * FeetToMm, 1);
    }
}
