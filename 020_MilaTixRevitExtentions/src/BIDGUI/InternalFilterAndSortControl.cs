using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Utilities;

namespace MilaTix.Revit.Extentions.BIDGUI
{
    /// <summary>
    /// The bid data control's filters and sort: the tree node's path (RowFilter), the grid's cell filter
    /// (RowFilterGrid), a filter to chosen elements (RowFilterForElements) and the sort fields; kept across a rebuild of
    /// the tree (CollectUiData, then SetUiData).
    /// </summary>
    public class InternalFilterAndSortControl
    {
        private readonly UcBidData _bidData;
        private List<KeyValue> _rowFilterTmp = new List<KeyValue>();
        private List<string> _sortTmp = new List<string>();
        private List<ElementInfoCS> _seenElements;

        public InternalFilterAndSortControl(UcBidData bidData)
        {
            _bidData = bidData;
        }

        private DataGridView Grid => _bidData.dataGridView;
        private TreeView Tree => _bidData.treeView;

        public List<KeyValue> RowFilter = new List<KeyValue>();
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();
        public List<KeyValue> RowFilterForElements = new List<KeyValue>();
        public List<string> Sort = new List<string>();
        public bool DataSettingsStarted;
        public bool _resetRowFilterGrid;
        public int ColumnIndex = -1;
        public int RowIndex = -1;

        /// <summary>The tree node's path from the root as conditions (grouping column, value), root first.</summary>
        public void SetRowFilter(TreeNode node)
        {
            var tags = new List<BidBrowserTreeViewTag>();
            SetRowFilter(node, ref tags);
            tags.Reverse();
            RowFilter = DataSetUtilities.GetKeyValueList4RowFilter(tags);
        }

        /// <summary>The node's grouping tags up to (not including) the root, leaf first.</summary>
        public void SetRowFilter(TreeNode node, ref List<BidBrowserTreeViewTag> fields)
        {
            if (node != null && node.Parent != null)
            {
                fields.Add(node.Tag as BidBrowserTreeViewTag);
                SetRowFilter(node.Parent, ref fields);
            }
        }

        public List<KeyValue> GetDictionary(List<DataGridViewCell> cells)
        {
            return cells.Select(c => new KeyValue(c.OwningColumn.Name, c.Value == null ? "" : c.Value.ToString())).ToList();
        }

        public void FilterByCells(List<DataGridViewCell> cells) => FilterByCells(GetDictionary(cells));

        /// <summary>
        /// Keeps the grid's rows that match: within a column any of its values, across columns every column. Rows
        /// keep their link to the table's rows.
        /// </summary>
        public void FilterByCells(List<KeyValue> filterData)
        {
            var temp = _bidData.GetTmpTable();
            var byColumn = filterData.Where(k => Grid.Columns.Contains(k.Key)).GroupBy(k => k.Key).ToList();
            var newOld = new Dictionary<DataRow, DataRow>();
            foreach (DataGridViewRow row in Grid.Rows)
            {
                var dr = ((DataRowView)row.DataBoundItem).Row;
                bool show = byColumn.All(g => g.Any(k => (row.Cells[g.Key].Value ?? "").ToString() == k.Value));
                if (!show) continue;
                var d = temp.NewRow();
                foreach (DataColumn dc in temp.Columns)
                    d[dc.ColumnName] = dr[dc.ColumnName];
                temp.Rows.Add(d);
                newOld.Add(d, _bidData._newOldRows.TryGetValue(dr, out var source) ? source : dr);
            }
            _bidData._newOldRows = newOld;
            _bidData.ShowTmpTable(temp);
        }

        /// <summary>Whether a table row passes the node's path, the grid filter and the element filter.</summary>
        public bool CheckRowFilter(DataRow row, DataTable table)
        {
            try
            {
                return Check(RowFilter, row) && Check(RowFilterGrid, row) && (RowFilterForElements.Count == 0 || RowFilterForElements.Any(k => row[k.Key].ToString() == k.Value));
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool Check(List<KeyValue> list, DataRow row)
        {
            foreach (var kv in list ?? new List<KeyValue>())
            {
                if (!row.Table.Columns.Contains(kv.Key)) return false;
                if (row[kv.Key].ToString() != kv.Value) return false;
            }
            return true;
        }

        /// <summary>Shows the grid's rows sorted by the fields (ascending, in order).</summary>
        public void SortDataGridView(List<string> fields)
        {
            if (!(Grid.DataSource is DataTable table)) return;
            var temporary = _bidData.GetTmpTable();
            var view = new DataView(table) { Sort = DataSetUtilities.GetSortString4DataView(fields.Where(table.Columns.Contains).ToList()) };
            var newOld = new Dictionary<DataRow, DataRow>();
            foreach (DataRowView dvr in view)
            {
                var drt = temporary.NewRow();
                foreach (DataColumn dc in temporary.Columns)
                    drt[dc.ColumnName] = dvr[dc.ColumnName];
                temporary.Rows.Add(drt);
                newOld.Add(drt, _bidData._newOldRows.TryGetValue(dvr.Row, out var source) ? source : dvr.Row);
            }
            Sort = fields;
            _bidData._newOldRows = newOld;
            _bidData.ShowTmpTable(temporary);
        }

        /// <summary>Shows only these elements' rows (of the tree's current node).</summary>
        public void ShowSelectedElements(List<ElementInfoCS> elements)
        {
            RowFilterForElements = elements.Select(e => new KeyValue(BidDataHolder.IdColumn, e.Id.ToString())).ToList();
            _bidData.BidDataHolder.SelectedElements = elements.ToList();
            Reselect();
        }

        /// <summary>Keeps the rows of the tree's current node and the filters before the tree is rebuilt.</summary>
        public void CollectUiData()
        {
            _sortTmp = Sort.ToList();
            _rowFilterTmp = KeyValue.Clone(RowFilter);
            try
            {
                ColumnIndex = Grid.SelectedCells[0].ColumnIndex;
                RowIndex = Grid.SelectedCells[0].RowIndex;
            }
            catch (Exception)
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
        }

        /// <summary>Selects the node kept by CollectUiData again, then filters and sorts as before.</summary>
        public void SetUiData()
        {
            try
            {
                if (_rowFilterTmp.Count > 0)
                {
                    RowFilter = KeyValue.Clone(_rowFilterTmp);
                    DataSettingsStarted = true;
                    var node = Tree.Nodes.Count == 1 ? Find(Tree.Nodes[0], 0) : null;
                    if (node != null) { Tree.SelectedNode = null; Tree.SelectedNode = node; }
                    DataSettingsStarted = false;
                }
                if (RowFilterGrid.Count > 0)
                    FilterByCells(RowFilterGrid);
                if (_sortTmp.Count > 0)
                    SortDataGridView(_sortTmp.ToList());
                if (ColumnIndex >= 0 && RowIndex >= 0 && RowIndex < Grid.Rows.Count && ColumnIndex < Grid.Columns.Count)
                    Grid.CurrentCell = Grid.Rows[RowIndex].Cells[ColumnIndex];
            }
            catch
            {
            }
            finally
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
        }

        private TreeNode Find(TreeNode node, int index)
        {
            if (index >= RowFilter.Count) return node;
            foreach (TreeNode n in node.Nodes)
                if (n.Tag is BidBrowserTreeViewTag t && (t.FieldValue ?? "").ToString() == RowFilter[index].Value)
                    return Find(n, index + 1);
            return null;
        }

        /// <summary>Keeps the elements shown while only chosen elements are shown.</summary>
        public void TemporaryStoreVisibleElements()
        {
            _seenElements = RowFilterForElements.Count > 0
                ? _bidData.BidDataHolder.AllElements.Where(e => RowFilterForElements.Any(k => k.Value == e.Id.ToString())).ToList()
                : null;
        }

        /// <summary>After a rebuild, shows again only the elements kept (those still in the model).</summary>
        public void TemporaryRestoreSeenElements()
        {
            if (_seenElements == null) return;
            var alive = _seenElements.Where(e => e.Element.IsValidObject).Select(e => e.Id).ToList();
            ShowSelectedElements(_bidData.BidDataHolder.AllElements.Where(e => alive.Contains(e.Id)).ToList());
            _seenElements = null;
        }

        private void Reselect()
        {
            if (Tree.Nodes.Count == 0) return;
            var node = Tree.SelectedNode ?? Tree.Nodes[0];
            DataSettingsStarted = true;
            Tree.SelectedNode = null;
            Tree.SelectedNode = node;
            DataSettingsStarted = false;
        }
    }
}
