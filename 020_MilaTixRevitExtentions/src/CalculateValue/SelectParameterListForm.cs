using System.Collections.Generic;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.CalculateValue
{
    /// <summary>Picks one name of a list; SelectedId is its index (-1 for none).</summary>
    public class SelectParameterListForm : Form
    {
        private readonly ListBox _list;

        public SelectParameterListForm(List<string> items)
        {
            _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            _list.Items.AddRange(items.ToArray());
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            _list.DoubleClick += (s, e) => { if (_list.SelectedIndex >= 0) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(_list);
            Controls.Add(ok);
            AcceptButton = ok;
            StartPosition = FormStartPosition.Manual;
            Location = Control.MousePosition;
        }

        public int SelectedId => _list.SelectedIndex;
    }
}
