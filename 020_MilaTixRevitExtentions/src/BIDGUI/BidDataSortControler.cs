/*
 * Builds a grid's sort choice from the grid's current columns each time GetFilter is called.
 */
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;

namespace MilaTix.Revit.Extentions.BIDGUI
{
    /// <summary>The sort choice of a grid: its visible columns are offered, none chosen.</summary>
    public class BidDataSortControler
    {
        private readonly DataGridView _grid;

        public BidDataSortControler(DataGridView grid)
        {
            _grid = grid;
        }

        public void GetFilter(out ElementFilter elementFilter, out ElementFilterSelected elementFilterSelected)
        {
            // Visible columns are offered by Name, not header text, in collection order. The
            // returned selection starts empty.
            elementFilter = new ElementFilter(_grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToList());
            elementFilterSelected = new ElementFilterSelected();
        }
    }
}
