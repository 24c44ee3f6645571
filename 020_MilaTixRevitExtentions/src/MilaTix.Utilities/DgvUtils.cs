using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Utilities
{
    public class DgvUtils
    {
        /// <summary>A click on a pick-list cell opens its list at once (not on a second click).</summary>
        public static void DataGridViewComboBox_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!(sender is DataGridView grid) || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (!(grid.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell) || grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly) return;
            grid.BeginEdit(true);
            if (grid.EditingControl is ComboBox combo) combo.DroppedDown = true;
        }
    
        /// <summary>The column a typed key moves the current cell by (to the first row whose value there starts with it).</summary>
        public string KeyFieldName { get; set; }

        public void DataGridView_SetCurrentCell(object sender, KeyPressEventArgs e)
        {
            if (!(sender is DataGridView grid) || string.IsNullOrEmpty(KeyFieldName) || !grid.Columns.Contains(KeyFieldName)) return;
            var key = e.KeyChar.ToString();
            var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.Cells[KeyFieldName].Value ?? "").ToString().StartsWith(key, System.StringComparison.CurrentCultureIgnoreCase));
            if (row != null) grid.CurrentCell = row.Cells[KeyFieldName];
        }

        /// <summary>The columns of the selected cells, in column order.</summary>
        public static List<DataGridViewColumn> GetSelectedColumns(DataGridView grid) =>
            grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().OrderBy(c => c.Index).ToList();

        public static List<string> GetSelectedColumnsNames(DataGridView grid) => GetSelectedColumns(grid).Select(c => c.Name).ToList();

        /// <summary>True when the selected cells are all on one row (none selected: true).</summary>
        public static bool IsSelectedCellsOnSameRow(DataGridViewSelectedCellCollection cells) =>
            cells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().Count() <= 1;

        /// <summary>True when the selected cells are all in one column (none selected: true).</summary>
        public static bool IsSelectedCellsOnSameColumn(DataGridViewSelectedCellCollection cells) =>
            cells.Cast<DataGridViewCell>().Select(c => c.ColumnIndex).Distinct().Count() <= 1;

        /// <summary>Sizes the visible columns (except the named ones) to their content, no narrower than minWidth.</summary>
        public static void SetAutoColumnWidths(DataGridView grid, List<string> skip = null, int minWidth = 25, bool fill = false)
        {
            foreach (DataGridViewColumn c in grid.Columns)
            {
                if (!c.Visible || (skip != null && skip.Contains(c.Name))) continue;
                c.AutoSizeMode = fill ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.AllCells;
                c.MinimumWidth = minWidth;
            }
        }

        /// <summary>The width each visible column needs to show its header and all its cells, by column name.</summary>
        public static Dictionary<string, double> GetColumnWidthsForDataGridView(DataGridView grid) =>
            grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible)
                .ToDictionary(c => c.Name, c => (double)c.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true));
    }
}
