/*
 * A dialog for choosing an ordered list of column names: the chosen ones on the right in order,
 * the rest on the left. The choice is written back into the ElementFilter passed in only on OK, so
 * callers read it from that filter after ShowDialog returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;

namespace MilaTix.Revit.Extentions.BIDGUI.Forms
{
    /// <summary>Choosing columns in order (to sort or group by): the offered ones on the left, the chosen on the right.</summary>
    public class FormSortDgv : Form
    {
        private readonly ElementFilter _filter;
        public ListBox listBoxAvailable = new ListBox { Name = "listBoxAvailable", Dock = DockStyle.Left, Width = 180 };
        public ListBox listBoxSelected = new ListBox { Name = "listBoxSelected", Dock = DockStyle.Right, Width = 180 };
        public Button buttonAdd = new Button { Name = "buttonAdd", Text = ">", Top = 10, Left = 190, Width = 40 };
        public Button buttonRemove = new Button { Name = "buttonRemove", Text = "<", Top = 40, Left = 190, Width = 40 };
        public Button buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Top = 80, Left = 190, Width = 40 };
        public Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Top = 110, Left = 190, Width = 40 };

        public FormSortDgv(ElementFilter filter, ElementFilterSelected selected, string caption)
        {
            _filter = filter;
            Text = caption;
            Width = 430;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { listBoxAvailable, listBoxSelected, buttonAdd, buttonRemove, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            listBoxSelected.Items.AddRange(selected.Fields.Cast<object>().ToArray());
            // Offered names exclude the ones already chosen. Chosen names not in filter.Fields
            // still appear on the right.
            listBoxAvailable.Items.AddRange(filter.Fields.Where(f => !selected.Fields.Contains(f)).Cast<object>().ToArray());
            buttonAdd.Click += (s, e) => Move(listBoxAvailable, listBoxSelected);
            buttonRemove.Click += (s, e) => Move(listBoxSelected, listBoxAvailable);
            // On Cancel or when the window is closed, DialogResult isn't OK, so the filter keeps
            // its earlier selection.
            FormClosing += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                    _filter.SerializeSelected(new ElementFilterSelected { Fields = listBoxSelected.Items.Cast<string>().ToList() });
            };
        }

        /// <summary>
        /// The moved item is appended at the end, so the order items are added in sets their order.
        /// Nothing reorders items within a list.
        /// </summary>
        private static void Move(ListBox from, ListBox to)
        {
            if (from.SelectedItem == null) return;
            var item = from.SelectedItem;
            from.Items.Remove(item);
            to.Items.Add(item);
        }
    }
}
