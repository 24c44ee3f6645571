/*
 * Builds in code a check-list dialog for ticking parameter names, showing either the full set or
 * the common set as a check box toggles. Ticks are kept in a set of names apart from the list, so
 * refilling the list when the box toggles does not lose them. On OK the ticked names are looked up
 * in the full dictionary, sorted as the list is, and stored in SelectedParameters before the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Picks the parameters shown as columns: all the parameters of the elements, or only those they all have; the
    /// ones chosen before are ticked.
    /// </summary>
    public class SelectElementsForm : Form
    {
        private readonly Dictionary<string, ParameterInfo> _allParameters;
        private readonly Dictionary<string, ParameterInfo> _commonParameters;
        /// <summary>
        /// Ticked names, seeded from the earlier selection; it outlives every refill of the list,
        /// so ticks survive switching between the full and the common set.
        /// </summary>
        private readonly HashSet<string> _checked;
        private readonly CheckedListBox checkedListBoxParameters;
        private readonly CheckBox checkBoxOnlyCommon;

        public SelectElementsForm(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters, List<ParameterInfo> selectedParameters)
        {
            _allParameters = allParameters ?? new Dictionary<string, ParameterInfo>();
            _commonParameters = commonParameters ?? new Dictionary<string, ParameterInfo>();
            // A null selection starts with nothing ticked. A selected name found in neither
            // dictionary stays in the set but is never shown or returned.
            _checked = new HashSet<string>((selectedParameters ?? new List<ParameterInfo>()).Select(p => p.Name));
            // Empty until OK is pressed, so a caller reading it after Cancel gets no parameters.
            SelectedParameters = new List<ParameterInfo>();

            Text = Localization.GetString("buttonSelectParameters", "Select Parameters");
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 420);
            checkedListBoxParameters = new CheckedListBox { Name = "checkedListBoxParameters", Dock = DockStyle.Fill, CheckOnClick = true };
            // ItemCheck is raised before the item's state changes, so e.NewValue, not the item's
            // current state, tells which way the tick goes.
            checkedListBoxParameters.ItemCheck += (s, e) =>
            {
                string name = (string)checkedListBoxParameters.Items[e.Index];
                if (e.NewValue == CheckState.Checked) _checked.Add(name); else _checked.Remove(name);
            };
            checkBoxOnlyCommon = new CheckBox { Name = "checkBoxOnlyCommon", Dock = DockStyle.Top, Text = Localization.GetString("globalCaptionOnlyCommonParameters", "Only parameters all elements have") };
            // Toggling the box refills the list from the other dictionary, ticking names from the
            // set.
            checkBoxOnlyCommon.CheckedChanged += (s, e) => FillList();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            Button buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK", "OK") };
            buttonOK.Click += buttonOK_Click;
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.Add(checkedListBoxParameters);
            Controls.Add(checkBoxOnlyCommon);
            Controls.Add(buttons);
            // Filled once here with the box unticked, so the full set shows first.
            FillList();
        }

        /// <summary>Whether the parameters are marked by kind (instance or type); the list shows names only.</summary>
        public bool ColorParameterCellsByType { get; set; }
        /// <summary>The grid of offered parameters a caller hooks typing into; this form lists them in a check list instead.</summary>
        public readonly DataGridView dgAvailable = new DataGridView { Name = "dgAvailable" };

        /// <summary>The ticked parameters, in the order of the list, once OK is pressed.</summary>
        public List<ParameterInfo> SelectedParameters { get; private set; }

        private void FillList()
        {
            // For example, three elements that share only "Mark" show just "Mark" while the box is
            // ticked.
            Dictionary<string, ParameterInfo> shown = checkBoxOnlyCommon.Checked ? _commonParameters : _allParameters;
            checkedListBoxParameters.Items.Clear();
            // Sorted case-insensitively in the current culture, the same order buttonOK_Click
            // uses, so the returned list matches what was seen.
            foreach (string name in shown.Keys.OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase))
                checkedListBoxParameters.Items.Add(name, _checked.Contains(name));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Walks the full dictionary, not the shown list, so a name ticked under the full set
            // is still returned after switching to a common set that lacks it.
            SelectedParameters = _allParameters.Keys.OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase)
                .Where(n => _checked.Contains(n)).Select(n => _allParameters[n]).ToList();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
