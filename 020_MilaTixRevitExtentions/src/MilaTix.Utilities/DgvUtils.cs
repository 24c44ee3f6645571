using System.Windows.Forms;

namespace MilaTix.Utilities
{
    public static class DgvUtils
    {
        /// <summary>A click on a pick-list cell opens its list at once (not on a second click).</summary>
        public static void DataGridViewComboBox_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!(sender is DataGridView grid) || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (!(grid.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell) || grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly) return;
            grid.BeginEdit(true);
            if (grid.EditingControl is ComboBox combo) combo.DroppedDown = true;
        }

        /// <summary>
        /// Sizes each column (of the given names, or all) to its content, at least minWidth wide; with
        /// keepFillable the last visible column then fills the rest of the grid.
        /// </summary>
        public static void SetAutoColumnWidths(DataGridView grid, System.Collections.Generic.List<string> columnNames, int minWidth, bool keepFillable)
        {
            DataGridViewColumn last = null;
            foreach (DataGridViewColumn column in grid.Columns)
            {
                if (!column.Visible || (columnNames != null && !columnNames.Contains(column.Name))) continue;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                column.Width = System.Math.Max(minWidth, column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true));
                last = column;
            }
            if (keepFillable && last != null)
            {
                int used = 0;
                foreach (DataGridViewColumn column in grid.Columns)
                    if (column.Visible) used += column.Width;
                if (used < grid.ClientSize.Width)
                    last.Width += grid.ClientSize.Width - used - grid.RowHeadersWidth;
            }
        }
    }
}
