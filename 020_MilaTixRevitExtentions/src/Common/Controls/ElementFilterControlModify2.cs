/*
 * Lets the user tick and reorder a filter's fields and tick its field groups, then saves that
 * choice through the filter. Init must run before OK is clicked, because the OK handler writes
 * into _filter and _filterSelected, which only Init sets. The up and down buttons move the
 * selected field one place and keep its tick. OK copies the ticked items, in list order, into the
 * selection object and passes it to SerializeSelected. OK and Cancel both close the hosting form
 * with a DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Lets the user tick the fields of a filter and put them in order (left), and tick the field groups to read
    /// (right, shown when the filter's fields have groups). OK writes the choice to the filter's settings file and
    /// closes the form with OK.
    /// </summary>
    public class ElementFilterControlModify2 : UserControl
    {
        public SplitContainer splitContainer1;
        public CheckedListBox listFields;
        public CheckedListBox listGroups;
        public Button buttonUp;
        public Button buttonDown;
        public Button buttonOK;
        public Button buttonCancel;
        /// <summary>Set by the hosting form once its size is restored.</summary>
        public bool _isLoaded;

        private ElementFilter _filter;
        private ElementFilterSelected _filterSelected;

        public ElementFilterControlModify2()
        {
            splitContainer1 = new SplitContainer { Dock = DockStyle.Fill, Name = "splitContainer1" };
            listFields = new CheckedListBox { Dock = DockStyle.Fill, Name = "listFields", CheckOnClick = true };
            listGroups = new CheckedListBox { Dock = DockStyle.Fill, Name = "listGroups", CheckOnClick = true };
            buttonUp = new Button { Name = "buttonUp", Text = "▲", Dock = DockStyle.Left, Width = 30 };
            buttonDown = new Button { Name = "buttonDown", Text = "▼", Dock = DockStyle.Left, Width = 30 };
            buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("globalButtonOK", "OK"), Dock = DockStyle.Right };
            buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("globalButtonCancel", "Cancel"), Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.AddRange(new Control[] { buttonDown, buttonUp, buttonCancel, buttonOK });
            splitContainer1.Panel1.Controls.Add(listFields);
            splitContainer1.Panel2.Controls.Add(listGroups);
            // Added before the button panel, so the panel is docked to the bottom first and the
            // split container fills only the space left above it.
            Controls.Add(splitContainer1);
            Controls.Add(buttons);
            buttonUp.Click += (s, e) => Move(-1);
            buttonDown.Click += (s, e) => Move(1);
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += (s, e) => Close(DialogResult.Cancel);
        }

        /// <summary>The chosen fields come first in their order, then the others; the filter's groups are listed once each.</summary>
        public void Init(ElementFilter filter, ElementFilterSelected filterSelected)
        {
            _filter = filter;
            // A null selection becomes an empty one, so every field and group starts unticked.
            _filterSelected = filterSelected ?? new ElementFilterSelected();
            listFields.Items.Clear();
            listGroups.Items.Clear();
            List<string> codes = filter.Fields.Select(f => f.mlCode).ToList();
            // Saved fields still in the filter come first, ticked, in their saved order; saved
            // codes the filter no longer has are dropped. Example: saved [B, X] with filter fields
            // [A, B, C] lists B ticked, then A and C unticked.
            foreach (string field in _filterSelected.Fields.Where(f => codes.Contains(f)))
            {
                listFields.Items.Add(field, true);
            }
            foreach (string field in codes.Where(f => !_filterSelected.Fields.Contains(f)))
            {
                listFields.Items.Add(field, false);
            }
            // Empty or null group names are skipped, and each remaining group is listed once.
            foreach (string group in filter.Fields.Select(f => f.Group).Where(g => !string.IsNullOrEmpty(g)).Distinct())
            {
                listGroups.Items.Add(group, _filterSelected.Groups.Contains(group));
            }
            // Hides the group list when the filter's fields have no named groups.
            splitContainer1.Panel2Collapsed = listGroups.Items.Count == 0;
        }

        private void Move(int step)
        {
            int index = listFields.SelectedIndex;
            int target = index + step;
            // Does nothing when no row is selected or when the move would leave the list, e.g. the
            // first row with step -1 gives target -1.
            if (index < 0 || target < 0 || target >= listFields.Items.Count)
            {
                return;
            }
            object item = listFields.Items[index];
            // The tick is read before RemoveAt, because removing the item loses it.
            bool isChecked = listFields.GetItemChecked(index);
            listFields.Items.RemoveAt(index);
            listFields.Items.Insert(target, item);
            listFields.SetItemChecked(target, isChecked);
            // Reselecting the moved item lets repeated clicks keep moving the same field.
            listFields.SelectedIndex = target;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // CheckedItems follow the list's order, so the saved field order is the order shown.
            _filterSelected.Fields = listFields.CheckedItems.Cast<string>().ToList();
            _filterSelected.Groups = listGroups.CheckedItems.Cast<string>().ToList();
            _filter.SerializeSelected(_filterSelected);
            Close(DialogResult.OK);
        }

        private void Close(DialogResult result)
        {
            // When the control has no parent form, nothing closes, although OK has already saved
            // the choice.
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }
    }
}
