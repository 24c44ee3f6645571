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
    }
}
