/*
 * A WinForms control that lists the grouping levels as checkable items, lets the user reorder them
 * with the up and down buttons, and reports OK or Cancel through two events. The list starts with
 * the keys of GlobalConstants.Global_Levels in that order. SetSelectedLevels rebuilds it with the
 * given levels first and ticked, HideLevels removes items, and SelectedFilter reads the ticked
 * keys in list order, so reordering changes the grouping it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

namespace MilaTix.Revit.Extentions.ElementsFilter.Forms
{
    /// <summary>
    /// Picks the grouping levels of the element filter: a ticked list of the levels (Category, Family...) in their
    /// order, Up/Down to reorder, OK and Cancel. The ticked levels, top down, are the chosen grouping.
    /// </summary>
    public class ElementFilterControl : UserControl
    {
        /// <summary>
        /// Keeps the level's key apart from its shown text: the list displays the localized text
        /// through ToString, while SelectedFilter and SetSelectedLevels compare keys.
        /// </summary>
        private class Level
        {
            public string Key;
            public override string ToString() => Localization.GetString(Key);
        }

        public CheckedListBox listLevels;
        public Button buttonUp;
        public Button buttonDown;
        public Button buttonOK;
        public Button buttonCancel;

        public event EventHandler OkClicked;
        public event EventHandler CancelClicked;

        public ElementFilterControl()
        {
            listLevels = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            // No item is ticked here; the ticks come from SetSelectedLevels or the user.
            foreach (var key in GlobalConstants.Global_Levels) listLevels.Items.Add(new Level { Key = key });
            buttonUp = new Button { Text = "▲", Width = 30 };
            buttonDown = new Button { Text = "▼", Width = 30 };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", AutoSize = true };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", AutoSize = true };
            buttonUp.Click += (s, e) => Move(-1);
            buttonDown.Click += (s, e) => Move(1);
            // OK and Cancel only raise the events; whatever follows is up to the subscribers.
            buttonOK.Click += (s, e) => OkClicked?.Invoke(this, e);
            buttonCancel.Click += (s, e) => CancelClicked?.Invoke(this, e);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { buttonUp, buttonDown, buttonOK, buttonCancel });
            // Added before the button bar so that, with WinForms docking, the bar is laid out
            // first and the filling list takes only the space left above it.
            Controls.Add(listLevels);
            Controls.Add(buttons);
        }

        public bool CancelButtonVisible
        {
            get => buttonCancel.Visible;
            set => buttonCancel.Visible = value;
        }

        /// <summary>The ticked levels, top down.</summary>
        public List<string> SelectedFilter => listLevels.CheckedItems.Cast<Level>().Select(l => l.Key).ToList();

        /// <summary>Ticks the given levels, moved to the top in the given order; the others are unticked.</summary>
        public void SetSelectedLevels(IEnumerable<string> levels)
        {
            var chosen = (levels ?? Enumerable.Empty<string>()).ToList();
            var items = listLevels.Items.Cast<Level>().ToList();
            // Example: with the list Functionality, Category, Family, Type, Level and chosen
            // Level, Category, the new order is Level, Category, Functionality, Family, Type, with
            // the first two ticked. Keys not in the list are dropped, so hidden levels stay out.
            var ordered = chosen.Select(k => items.FirstOrDefault(l => l.Key == k)).Where(l => l != null)
                .Concat(items.Where(l => !chosen.Contains(l.Key))).ToList();
            listLevels.Items.Clear();
            foreach (var l in ordered) listLevels.Items.Add(l, chosen.Contains(l.Key));
        }

        /// <summary>Takes levels out of the list (they can't be chosen).</summary>
        public void HideLevels(List<string> levels)
        {
            // The matches are copied with ToList first, because removing items while enumerating
            // the collection would fail.
            foreach (var l in listLevels.Items.Cast<Level>().Where(l => levels.Contains(l.Key)).ToList())
                listLevels.Items.Remove(l);
        }

        private void Move(int step)
        {
            int i = listLevels.SelectedIndex, j = i + step;
            // Nothing moves without a selection (index -1) or past either end, e.g. Up on the
            // first item gives j = -1.
            if (i < 0 || j < 0 || j >= listLevels.Items.Count) return;
            var item = listLevels.Items[i];
            // Removing and re-inserting an item loses its tick, so it is read here and set again
            // at the new index.
            bool ticked = listLevels.GetItemChecked(i);
            listLevels.Items.RemoveAt(i);
            listLevels.Items.Insert(j, item);
            listLevels.SetItemChecked(j, ticked);
            // Keeps the moved item selected so repeated clicks go on moving it.
            listLevels.SelectedIndex = j;
        }
    }
}
