/*
 * Shows a copy of one data set table in a grid with a leading tick column, and on OK replaces the
 * data set's selected table with the ticked rows. Row i of the shown copy must be row i of the
 * source table: Fill, MoveRow and Accept all rely on this, and MoveRow keeps it by moving the same
 * row in both. Fill runs on Load, so VisibleColumns and their headers must be set before the form
 * is shown.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Picks rows of a data set's table: rows already in the selected table come ticked; on OK the selected table
    /// holds copies of the ticked rows.
    /// </summary>
    public class SelectForm : Form
    {
        private readonly DataSet _dataSet;
        private readonly string _tableName;
        private readonly string _selectedTableName;
        private readonly DataGridView _grid;
        /// <summary>
        /// Added to the shown copy only, so the source table never gets it and Accept can import
        /// source rows as they are.
        /// </summary>
        private const string CheckColumn = "__selected";

        public string[] VisibleColumns;
        public string[] VisibleColumnsHeaders;
        public DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode { get => _grid.AutoSizeColumnsMode; set => _grid.AutoSizeColumnsMode = value; }

        public SelectForm(ref DataSet dataSet, string tableName, string selectedTableName)
        {
            _dataSet = dataSet;
            _tableName = tableName;
            _selectedTableName = selectedTableName;
            _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            // Accept runs before the result is set, so the selected table is in the data set once
            // the caller sees OK.
            ok.Click += (s, e) => { Accept(); DialogResult = DialogResult.OK; Close(); };
            _panelMove = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, FlowDirection = FlowDirection.TopDown };
            var up = new Button { Text = "▲", Width = 30 };
            var down = new Button { Text = "▼", Width = 30 };
            up.Click += (s, e) => MoveRow(-1);
            down.Click += (s, e) => MoveRow(1);
            _panelMove.Controls.Add(up);
            _panelMove.Controls.Add(down);
            Controls.Add(_grid);
            Controls.Add(_panelMove);
            Controls.Add(ok);
            Load += (s, e) => Fill();
        }

        private readonly FlowLayoutPanel _panelMove;

        /// <summary>Hides the buttons that move a row up and down (the picked rows' order then stays the table's).</summary>
        public void HidePanelMove() => _panelMove.Visible = false;

        private void MoveRow(int step)
        {
            var view = (DataTable)_grid.DataSource;
            var source = _dataSet.Tables[_tableName];
            // No current cell, or a step past either end of the table, leaves everything as it is.
            int i = _grid.CurrentCell?.RowIndex ?? -1, j = i + step;
            if (i < 0 || j < 0 || j >= view.Rows.Count) return;
            // Moving the row in both tables keeps their indexes paired; this also reorders the
            // source table itself.
            foreach (var table in new[] { view, source })
            {
                // The values are copied out before removal and put into a new row inserted at j.
                // For example, with i 2 and step -1, row 2 goes to index 1 and the old row 1 moves
                // to 2.
                var items = table.Rows[i].ItemArray;
                table.Rows.RemoveAt(i);
                var row = table.NewRow();
                row.ItemArray = items;
                table.Rows.InsertAt(row, j);
            }
            // The current cell follows the moved row and keeps its column, so repeated clicks keep
            // moving the same row.
            _grid.CurrentCell = _grid.Rows[j].Cells[_grid.CurrentCell?.ColumnIndex ?? 0];
        }

        private void Fill()
        {
            var source = _dataSet.Tables[_tableName];
            // A copy with data, so the tick column and edits in the grid leave the source
            // untouched.
            var view = source.Copy();
            view.Columns.Add(CheckColumn, typeof(bool)).SetOrdinal(0);
            var selected = _dataSet.Tables[_selectedTableName];
            for (int i = 0; i < view.Rows.Count; i++)
                view.Rows[i][CheckColumn] = selected != null && selected.Rows.Cast<DataRow>().Any(r => source.Columns.Cast<DataColumn>()
                    .All(c => !selected.Columns.Contains(c.ColumnName) || Equals(r[c.ColumnName], source.Rows[i][c])));
            _grid.DataSource = view;
            _grid.Columns[CheckColumn].HeaderText = "";
            // With VisibleColumns null, every column shows under its own header.
            if (VisibleColumns != null)
                foreach (DataGridViewColumn c in _grid.Columns)
                {
                    var at = System.Array.IndexOf(VisibleColumns, c.Name);
                    // The tick column always shows; any other column shows only if its name is
                    // listed, and takes the header at the same index when VisibleColumnsHeaders
                    // has one there.
                    c.Visible = c.Name == CheckColumn || at >= 0;
                    if (at >= 0 && VisibleColumnsHeaders != null && at < VisibleColumnsHeaders.Length) c.HeaderText = VisibleColumnsHeaders[at];
                }
        }

        private void Accept()
        {
            // Commits a pending edit, so a tick still in the cell editor counts.
            _grid.EndEdit();
            var source = _dataSet.Tables[_tableName];
            // Clone copies the schema only: the source's columns, no rows and no tick column.
            var selected = source.Clone();
            selected.TableName = _selectedTableName;
            var view = (DataTable)_grid.DataSource;
            for (int i = 0; i < view.Rows.Count; i++)
                if (view.Rows[i][CheckColumn] is bool b && b) selected.ImportRow(source.Rows[i]);
            if (_dataSet.Tables.Contains(_selectedTableName)) _dataSet.Tables.Remove(_selectedTableName);
            _dataSet.Tables.Add(selected);
        }
    }
}
