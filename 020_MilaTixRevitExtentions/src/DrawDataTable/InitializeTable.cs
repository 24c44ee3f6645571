using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.DrawDataTable
{
    public static class InitializeTable
    {
        private const double SheetGap = 10 / 304.8;

        /// <summary>
        /// Draws the table in the drafting view as text notes in a grid of detail lines, grouped under the view's
        /// name. update: the view's former table (its group of that name) is taken away first. The data rows go in
        /// sheets of maximumNumberOfRows rows (each under the header), side by side; the total row ends the last.
        /// ownTransaction: the drawing opens its own transaction (else the caller's is used).
        /// </summary>
        public static void DrawDataTable(UIApplication uiApp, bool update, View view, string name, List<List<string>> data, List<int> alignmentSet,
            List<int> alignmentTextSet, TableTextTypes textTypes, bool wrapHeaderName, double rowHeightFactor, int maximumNumberOfRows,
            TableDimensions dimensions, List<DataFormattingSettings> formatting, bool ownTransaction)
        {
            if (view == null || data == null || data.Count == 0 || dimensions == null)
                return;
            Document document = uiApp.ActiveUIDocument.Document;
            Transaction transaction = ownTransaction ? new Transaction(document, "Drawing table") : null;
            if (transaction != null)
                transaction.Start();
            try
            {
                if (update)
                {
                    foreach (Group old in new FilteredElementCollector(document).WherePasses(new ElementOwnerViewFilter(view.Id)).OfClass(typeof(Group)).Cast<Group>()
                        .Where(g => g.Name == view.Name).ToList())
                    {
                        List<ElementId> members = old.GetMemberIds().ToList();
                        document.Delete(old.Id);
                        document.Delete(members.Where(id => document.GetElement(id) != null).ToList());
                    }
                }
                else if (!string.IsNullOrWhiteSpace(name))
                {
                    view.Name = name;
                }

                List<int> shown = Enumerable.Range(0, formatting.Count).Where(i => !formatting[i].hidden).ToList();
                bool hasTotal = formatting.Any(f => !f.hidden && f.calculateTotal);
                int dataRows = data.Count - 1;
                int perSheet = maximumNumberOfRows > 0 && maximumNumberOfRows < dataRows ? maximumNumberOfRows : Math.Max(dataRows, 1);
                double scale = view.Scale > 0 ? view.Scale : 1;
                double tableWidth = dimensions.columnWidths.Sum() * scale;

                List<ElementId> created = new List<ElementId>();
                int sheet = 0;
                for (int first = 1; first <= Math.Max(dataRows, 1); first += perSheet, sheet++)
                {
                    List<int> rows = new List<int> { 0 };
                    rows.AddRange(Enumerable.Range(first, Math.Min(perSheet, dataRows - first + 1)));
                    DrawSheet(document, view, data, rows, shown, alignmentSet, alignmentTextSet, textTypes, hasTotal, dimensions, scale,
                        sheet * (tableWidth + SheetGap * scale), created);
                }
                if (created.Count > 0)
                {
                    Group group = document.Create.NewGroup(created);
                    group.GroupType.Name = view.Name;
                }
                if (transaction != null)
                    transaction.Commit();
            }
            finally
            {
                if (transaction != null && transaction.HasStarted())
                    transaction.RollBack();
            }
        }

        private static void DrawSheet(Document document, View view, List<List<string>> data, List<int> rows, List<int> shown, List<int> alignmentSet,
            List<int> alignmentTextSet, TableTextTypes textTypes, bool hasTotal, TableDimensions dimensions, double scale, double left, List<ElementId> created)
        {
            double width = dimensions.columnWidths.Sum() * scale;
            double top = 0;
            created.Add(document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(left, top, 0), new XYZ(left + width, top, 0))).Id);
            foreach (int r in rows)
            {
                double height = dimensions.rowHeights[r] * scale;
                TextNoteType type = FindColumnsWidths.TypeOfRow(textTypes, r, data.Count, hasTotal);
                List<int> alignments = r == 0 ? alignmentSet : alignmentTextSet;
                double x = left;
                for (int c = 0; c < data[r].Count && c < dimensions.columnWidths.Count; c++)
                {
                    double columnWidth = dimensions.columnWidths[c] * scale;
                    int alignment = c < shown.Count && shown[c] < alignments.Count ? alignments[shown[c]] : 0;
                    double margin = FindColumnsWidths.TextSize(type) * scale / 2;
                    double textX = alignment == 1 ? x + margin : alignment == 2 ? x + columnWidth - margin : x + columnWidth / 2;
                    if (!string.IsNullOrEmpty(data[r][c]) && type != null)
                    {
                        TextNote note = TextNote.Create(document, view.Id, new XYZ(textX, top - height / 2, 0), data[r][c], type.Id);
                        note.HorizontalAlignment = alignment == 1 ? HorizontalTextAlignment.Left : alignment == 2 ? HorizontalTextAlignment.Right : HorizontalTextAlignment.Center;
                        created.Add(note.Id);
                    }
                    x += columnWidth;
                }
                top -= height;
                created.Add(document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(left, top, 0), new XYZ(left + width, top, 0))).Id);
            }
            double columnX = left;
            created.Add(document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(columnX, 0, 0), new XYZ(columnX, top, 0))).Id);
            foreach (double columnWidth in dimensions.columnWidths)
            {
                columnX += columnWidth * scale;
                created.Add(document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(columnX, 0, 0), new XYZ(columnX, top, 0))).Id);
            }
        }
    }
}
