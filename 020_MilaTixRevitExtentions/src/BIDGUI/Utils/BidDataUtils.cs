/*
 * Maps the rows of a bid data grid, or of a DataTable, back to the Revit elements held in each
 * row's hidden element column, and answers queries over either the grid's selection or all its
 * rows. Every query goes through the Info lookups, which yield null when the column is absent, the
 * cell holds something else or the DataRow is deleted. Most queries then drop nulls and elements
 * whose IsValidObject is false, so elements removed from the model fall out silently. Selection
 * queries take the rows owning any selected cell, once each, sorted by row index. Rows can also be
 * deleted by element id, and the visible grid can be copied into a new table for export.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;

namespace MilaTix.Revit.Extentions.BIDGUI.Utils
{
    /// <summary>The elements behind a bid data grid's rows (each row keeps its element in the hidden ZALTEZAElementHid column).</summary>
    public static class BidDataUtils
    {
        private const string ElementColumn = BidDataHolder.ElementColumn;

        /// <summary>
        /// Returns null rather than throwing when the grid lacks the element column or the cell
        /// value is not an ElementInfoCS.
        /// </summary>
        private static ElementInfoCS Info(DataGridViewRow row) =>
            row.DataGridView.Columns.Contains(ElementColumn) ? row.Cells[ElementColumn].Value as ElementInfoCS : null;

        /// <summary>
        /// The deleted-state check comes first because reading a field of a deleted DataRow throws,
        /// so tables can still be scanned after RemoveDataRowsFromGrid.
        /// </summary>
        private static ElementInfoCS Info(DataRow row) =>
            row.RowState != DataRowState.Deleted && row.Table.Columns.Contains(ElementColumn) ? row[ElementColumn] as ElementInfoCS : null;

        /// <summary>The grid's rows that have a selected cell, in grid order.</summary>
        private static IEnumerable<DataGridViewRow> SelectedRows(DataGridView dataGridView) =>
            dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().OrderBy(r => r.Index);

        /// <summary>
        /// Nulls and stale elements are removed before Distinct, so two rows for one element yield
        /// it once, at its first position.
        /// </summary>
        private static List<Element> Alive(IEnumerable<ElementInfoCS> infos) =>
            infos.Where(i => i != null && i.Element.IsValidObject).Select(i => i.Element).Distinct().ToList();

        public static List<Element> GetSelectedElements(DataGridView dataGridView) => Alive(SelectedRows(dataGridView).Select(Info));

        /// <summary>
        /// Distinct here applies to the wrappers rather than to their elements.
        /// </summary>
        public static List<ElementInfoCS> GetSelectedElementInfos(DataGridView dataGridView) =>
            SelectedRows(dataGridView).Select(Info).Where(i => i != null && i.Element.IsValidObject).Distinct().ToList();

        public static List<Element> GetSelectedElementsOfCategory(DataGridView dataGridView, long categoryId) =>
            GetSelectedElements(dataGridView).Where(e => e.Category != null && e.Category.Id.Value == categoryId).ToList();

        public static List<Element> GetSelectedCurtainWallsElements(DataGridView dataGridView) =>
            GetSelectedElements(dataGridView).OfType<Wall>().Where(w => w.WallType != null && w.WallType.Kind == WallKind.Curtain).Cast<Element>().ToList();

        public static List<Element> GetGridViewRowsElements(DataGridView dataGridView) =>
            Alive(dataGridView.Rows.Cast<DataGridViewRow>().Select(Info));

        /// <summary>The same; the column name names where the element is (the hidden element column when empty).</summary>
        public static List<Element> GetGridViewRowsElements(DataGridView dataGridView, string columnName) => GetGridViewRowsElements(dataGridView);

        /// <summary>
        /// Keeps grid row order without deduplicating, so an element shown in two rows comes back
        /// twice.
        /// </summary>
        public static List<ElementInfoCS> GetGridViewRowsElementInfos(DataGridView dataGridView) =>
            dataGridView.Rows.Cast<DataGridViewRow>().Select(Info).Where(i => i != null && i.Element.IsValidObject).ToList();

        public static List<Element> GetDataTableRowsElements(DataTable table) => Alive(table.Rows.Cast<DataRow>().Select(Info));

        /// <summary>A row's element with the parameters read for it; null for a row without one.</summary>
        public static ElementAndParameterInfoList GetElementAndReadParameters(DataGridViewRow row)
        {
            var info = Info(row);
            if (info == null || !info.Element.IsValidObject) return null;
            // A missing parameter column or a cell of another type gives an empty list on the next
            // line, never null.
            var list = row.DataGridView.Columns.Contains(BidDataHolder.ParameterInfoListColumn) ? row.Cells[BidDataHolder.ParameterInfoListColumn].Value as List<ParameterInfo> : null;
            return new ElementAndParameterInfoList(info.Element, list ?? new List<ParameterInfo>());
        }

        public static List<ElementAndParameterInfoList> GetSelectedElementsAndReadParameters(DataGridView dataGridView) =>
            SelectedRows(dataGridView).Select(GetElementAndReadParameters).Where(e => e != null).ToList();

        /// <summary>The selected cells' elements' ids, by the cells' column names.</summary>
        public static Dictionary<string, List<ElementId>> GetSelectionIds(DataGridView dataGridView)
        {
            var result = new Dictionary<string, List<ElementId>>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                var info = Info(cell.OwningRow);
                if (info == null) continue;
                // Ids are grouped by column name: selecting two cells of one row in different
                // columns lists its element under both names, while the Contains check keeps each
                // list free of repeats.
                if (!result.TryGetValue(cell.OwningColumn.Name, out var ids)) result[cell.OwningColumn.Name] = ids = new List<ElementId>();
                if (!ids.Contains(info.Element.Id)) ids.Add(info.Element.Id);
            }
            // Callers get null, not an empty dictionary, when no selected cell belongs to a row
            // with an element.
            return result.Count == 0 ? null : result;
        }

        /// <summary>Removes the rows of these elements from the grid's table.</summary>
        public static void RemoveDataRowsFromGrid(DataGridView dataGridView, List<long> elementIds)
        {
            // Handles a grid bound either to a DataTable or through a DataView; any other source
            // leaves the grid unchanged.
            var table = dataGridView.DataSource as DataTable ?? (dataGridView.DataSource as DataView)?.Table;
            if (table == null) return;
            // The matches are copied to a list before deleting, since deleting a newly added row
            // removes it from the collection being enumerated.
            foreach (var row in table.Rows.Cast<DataRow>().Where(r => Info(r) is ElementInfoCS i && elementIds.Contains(i.Id)).ToList())
                row.Delete();
        }

        /// <summary>What the grid shows, for a workbook: its visible columns (by header) and an Id column, row by row.</summary>
        public static DataTable GetDataForExcel(DataGridView dataGridView)
        {
            // Hidden columns are left out, and ordering by DisplayIndex follows the on-screen
            // column order rather than the definition order.
            var columns = dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var table = new DataTable("BidData");
            table.Columns.Add(BidDataHolder.IdColumn, typeof(long));
            foreach (var c in columns) table.Columns.Add(c.Name, typeof(string)).Caption = c.HeaderText;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                var r = table.NewRow();
                // A row without an element leaves its Id cell as DBNull.
                if (Info(row) is ElementInfoCS info) r[BidDataHolder.IdColumn] = info.Id;
                // Null cell values become empty strings, so every exported text column is
                // non-null.
                foreach (var c in columns) r[c.Name] = row.Cells[c.Index].Value?.ToString() ?? "";
                table.Rows.Add(r);
            }
            return table;
        }
    }
}
