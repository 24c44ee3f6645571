/*
 * Sorts a grid on a left click of a column header, toggling the direction and showing it with the
 * header glyph, then raises DataSortChanged with the grid as sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MilaTix.Utilities.DataGridViewUtils
{
    /// <summary>Sorts a grid by the clicked column header, ascending then descending, with the header's sort glyph.</summary>
    public class DataGridSort
    {
        public event EventHandler DataSortChanged;

        public void SortHandlerFormsWithSortGlyphDirection(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!(sender is DataGridView grid) || e.ColumnIndex < 0 || e.Button != MouseButtons.Left) return;
            var column = grid.Columns[e.ColumnIndex];
            // Only an Ascending glyph turns into Descending; None, on a column's first click,
            // gives Ascending.
            var direction = column.HeaderCell.SortGlyphDirection == SortOrder.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            grid.Sort(column, direction);
            column.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            DataSortChanged?.Invoke(grid, EventArgs.Empty);
        }
    }
}
