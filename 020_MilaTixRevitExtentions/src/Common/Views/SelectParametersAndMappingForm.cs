/*
 * Builds in code a dialog with one tick box per row, listing only the writable parameters that the
 * new type's elements also carry as writable under the same name, all ticked at first. On OK the
 * ticked rows are read back into SelectedParameters; Cancel leaves that list empty. Rows are added
 * in the order of _offered, so a row's index leads straight back to its parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.Extentions.Common.Views
{
    /// <summary>
    /// Picks which of the elements' parameters keep their values when the elements get a new type: those the new
    /// type's elements have too (by name) and that can be written, all ticked to start with.
    /// </summary>
    public class SelectParametersAndMappingForm : Form
    {
        private readonly List<ParameterInfo> _offered;
        public DataGridView dgAvailable;
        internal Button buttonOK;
        internal Button buttonCancel;

        /// <summary>The parameters ticked, after OK.</summary>
        public List<ParameterInfo> SelectedParameters { get; private set; } = new List<ParameterInfo>();

        public SelectParametersAndMappingForm(List<ParameterInfo> parametersForMapping, List<ParameterInfo> parametersFromSymbol)
        {
            // Matching is by name only, and a parameter is dropped when either side is read-only:
            // a writable "Mark" is offered only if the symbol list also has a writable "Mark".
            _offered = parametersForMapping.Where(p => !p.IsReadOnly && parametersFromSymbol.Any(s => s.Name == p.Name && !s.IsReadOnly)).ToList();
            Width = 420;
            Height = 500;
            StartPosition = FormStartPosition.CenterParent;
            dgAvailable = new DataGridView { Name = "dgAvailable", Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
            dgAvailable.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Selected", HeaderText = "", Width = 30 });
            dgAvailable.Columns.Add(new DataGridViewTextBoxColumn { Name = "Description", HeaderText = Ac.Mui.Localization.GetString("columnParameter", "Parameter"), ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            foreach (var p in _offered) dgAvailable.Rows.Add(true, p.Name);
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Dock = DockStyle.Right };
            buttonCancel = new Button { Name = "buttonCancel", Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            bottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(dgAvailable);
            Controls.Add(bottom);
            CancelButton = buttonCancel;
            buttonOK.Click += (s, e) =>
            {
                // EndEdit commits a tick that is still being edited, so the last click before OK
                // counts.
                dgAvailable.EndEdit();
                // Only cells holding a boxed true count; each kept row is mapped back through its
                // index into _offered, the list the rows were filled from in order.
                SelectedParameters = dgAvailable.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["Selected"].Value is true).Select(r => _offered[r.Index]).ToList();
                DialogResult = DialogResult.OK;
                Close();
            };
        }
    }
}
