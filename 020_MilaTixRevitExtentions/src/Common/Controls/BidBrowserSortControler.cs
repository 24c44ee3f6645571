using System.Collections.Generic;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>Offers a grid's visible columns as sort keys; the chosen keys are kept in the sort settings file.</summary>
    public class BidBrowserSortControler : BidBrowserControler
    {
        public const string SortFileName = "BidBrowserSort.xml";
        private readonly DataGridView _dataGridView;

        public BidBrowserSortControler(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
        }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (DataGridViewColumn column in _dataGridView.Columns)
            {
                if (column.Visible && !fields.ContainsKey(column.Name))
                {
                    fields.Add(column.Name, "");
                }
            }
            filter = new ElementFilter(SortFileName, fields);
            filterSelected = filter.DeserializeSelected();
        }
    }
}
