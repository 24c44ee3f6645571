/*
 * Draws a text table into a drafting view, inside its own transaction when asked, which is rolled
 * back on failure before the exception is rethrown. An update first deletes the view's earlier
 * table group; otherwise the view may be renamed. Body rows are cut into parts of at most
 * maximumNumberOfRows, each drawn beside the previous one under a repeated header. All text notes
 * and lines go into one group named after the view, which is how DeleteTable finds them next time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    /// <summary>
    /// Draws the table in a drafting view: a text note per cell and detail lines around the cells, grouped in a group
    /// named like the view (an update first deletes that group and its members). With a number of rows per sheet,
    /// the body rows are split into parts drawn side by side, each under its own header row.
    /// </summary>
    public static class InitializeTable
    {
        public static void DrawDataTable(UIApplication uiApp, bool update, View view, string viewName, List<List<string>> data,
            List<int> alignmentHeaders, List<int> alignmentText, TableTextTypes textTypes, bool wrapHeaderName, double rowHeightFactor,
            int maximumNumberOfRows, TableDimensions dimensions, List<DataFormattingSettings> formatting, bool initTransaction)
        {
            var document = uiApp.ActiveUIDocument.Document;
            // data[0] is the header row, so empty data means there is nothing to draw.
            if (view == null || data.Count == 0) return;
            Transaction transaction = null;
            if (initTransaction)
            {
                transaction = new Transaction(document, "Drawing table");
                transaction.Start();
            }
            try
            {
                if (update)
                    DeleteTable(document, view);
                else if (!string.IsNullOrWhiteSpace(viewName))
                    view.Name = viewName;

                // Same rule as in FindColumnsWidths, so the last row gets the footer type only
                // when some visible field is totalled.
                bool hasTotal = formatting.Any(f => !f.hidden && f.calculateTotal);
                var body = Enumerable.Range(1, data.Count - 1).ToList();
                // A limit of zero or less, or one at least the row count, puts all body rows in
                // one part. With 25 body rows and 10 per sheet, parts 0, 1 and 2 hold 10, 10 and 5
                // rows; with no body rows, a single part holds just the header.
                int perSheet = maximumNumberOfRows >= data.Count || maximumNumberOfRows <= 0 ? Math.Max(1, body.Count) : maximumNumberOfRows;
                var created = new List<ElementId>();
                double tableWidth = dimensions.columnWidths.Sum();
                double gap = FindColumnsWidths.TextSize(textTypes.textType) * 4;
                for (int part = 0; part * perSheet < Math.Max(1, body.Count); part++)
                {
                    var rows = new List<int> { 0 };
                    rows.AddRange(body.Skip(part * perSheet).Take(perSheet));
                    var origin = new XYZ(part * (tableWidth + gap), 0, 0);
                    created.AddRange(DrawPart(document, view, data, rows, alignmentHeaders, alignmentText, textTypes, dimensions, hasTotal, origin));
                }
                var group = document.Create.NewGroup(created);
                group.Name = view.Name;
                transaction?.Commit();
            }
            catch
            {
                // Rolls back only a transaction this method started; with initTransaction false,
                // the caller's transaction is left to the caller.
                if (transaction != null && transaction.HasStarted() && !transaction.HasEnded()) transaction.RollBack();
                throw;
            }
            if (uiApp.ActiveUIDocument.ActiveView != view)
                uiApp.ActiveUIDocument.ActiveView = view;
        }

        private static void DeleteTable(Document document, View view)
        {
            // Only groups owned by this view and named like it are removed, with their member ids
            // listed next to each group's own id.
            var groups = new FilteredElementCollector(document).WherePasses(new ElementOwnerViewFilter(view.Id)).OfClass(typeof(Group))
                .Cast<Group>().Where(g => g.Name == view.Name).ToList();
            var ids = new List<ElementId>();
            foreach (var g in groups)
            {
                ids.AddRange(g.GetMemberIds());
                ids.Add(g.Id);
            }
            if (ids.Count > 0) document.Delete(ids);
        }

        /// <summary>
        /// Draws one part at origin: text notes row by row from the top downwards, then a
        /// horizontal line at every row boundary and a vertical line at every column boundary over
        /// the part's full height. Returns every new id.
        /// </summary>
        private static IEnumerable<ElementId> DrawPart(Document document, View view, List<List<string>> data, List<int> rows,
            List<int> alignmentHeaders, List<int> alignmentText, TableTextTypes textTypes, TableDimensions dimensions, bool hasTotal, XYZ origin)
        {
            var ids = new List<ElementId>();
            var widths = dimensions.columnWidths;
            double width = widths.Sum();
            double y = origin.Y;
            var rowTops = new List<double> { y };
            foreach (var r in rows)
            {
                var type = FindColumnsWidths.TypeOfRow(textTypes, r, data.Count, hasTotal);
                var align = r == 0 ? alignmentHeaders : alignmentText;
                double x = origin.X;
                // The row's text height is the margin: it insets left- or right-aligned text from
                // the cell edge, and half of it sets the note below the row's top.
                double margin = FindColumnsWidths.TextSize(type);
                for (int c = 0; c < widths.Count; c++)
                {
                    var text = c < data[r].Count ? data[r][c] : "";
                    if (!string.IsNullOrEmpty(text))
                    {
                        int a = c < align.Count ? align[c] : 0;
                        // For a cell 0.05 ft wide starting at x, with a margin of 0.01: left puts
                        // the note at x+0.01, right at x+0.04, centre at x+0.025.
                        double tx = a == 1 ? x + margin : a == 2 ? x + widths[c] - margin : x + widths[c] / 2;
                        var options = new TextNoteOptions(type.Id)
                        {
                            HorizontalAlignment = a == 1 ? HorizontalTextAlignment.Left : a == 2 ? HorizontalTextAlignment.Right : HorizontalTextAlignment.Center,
                        };
                        ids.Add(TextNote.Create(document, view.Id, new XYZ(tx, y - margin / 2, 0), text, options).Id);
                    }
                    x += widths[c];
                }
                // Heights are indexed by data row, not by position in the part, so each row keeps
                // its own height in every part.
                y -= dimensions.rowHeights[r];
                rowTops.Add(y);
            }
            foreach (var top in rowTops)
                ids.Add(document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(origin.X, top, 0), new XYZ(origin.X + width, top, 0))).Id);
            double left = origin.X;
            // Runs widths.Count + 1 times to draw the left edge and each column's right edge.
            for (int c = 0; c <= widths.Count; c++)
            {
                ids.Add(document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(left, rowTops[0], 0), new XYZ(left, y, 0))).Id);
                if (c < widths.Count) left += widths[c];
            }
            return ids;
        }
    }
}
