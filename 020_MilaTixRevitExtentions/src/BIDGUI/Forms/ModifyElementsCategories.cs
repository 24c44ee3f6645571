/*
 * A modal dialog for ticking model categories of the current document. MultiSelect, CategoryIds
 * and PreselectedCategories must be set before PromptSelectCategoryWithCategoryGroupingTabs, which
 * refills the list on every call and copies the ticked items into SelectedCategories only on OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.Extentions.BIDGUI.Forms
{
    /// <summary>
    /// Choosing the categories of the bid data: the document's model categories that have elements (or only the
    /// predefined ones), those chosen before ticked; one or several.
    /// </summary>
    public class ModifyElementsCategories : Form
    {
        private readonly DocumentContainer _docHolder;
        public CheckedListBox checkedListBoxCategories = new CheckedListBox { Name = "checkedListBoxCategories", Dock = DockStyle.Fill, CheckOnClick = true };
        public Button buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

        public ModifyElementsCategories(DocumentContainer docHolder)
        {
            _docHolder = docHolder;
            Text = Ac.Mui.Localization.GetString("buttonSelectCategories");
            Width = 300;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(checkedListBoxCategories);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            checkedListBoxCategories.ItemCheck += (s, e) =>
            {
                // In single-select mode, ticking one item unticks all the others. Unticking is
                // still allowed, so the choice may end up empty.
                if (!MultiSelect && e.NewValue == CheckState.Checked)
                    for (int i = 0; i < checkedListBoxCategories.Items.Count; i++)
                        if (i != e.Index) checkedListBoxCategories.SetItemChecked(i, false);
            };
        }

        public List<Category> PreselectedCategories { get; set; } = new List<Category>();
        /// <summary>The ids of the categories offered; all model categories with elements when empty.</summary>
        public List<long> CategoryIds { get; set; } = new List<long>();
        public bool MultiSelect { get; set; } = true;
        public List<Category> SelectedCategories { get; private set; } = new List<Category>();

        private class Item
        {
            public Category Category;
            public override string ToString() => Category.Name;
        }

        /// <summary>Shows the choice; true when confirmed (SelectedCategories then holds it).</summary>
        public bool PromptSelectCategoryWithCategoryGroupingTabs()
        {
            var doc = _docHolder.CurrentProjectDocument;
            // This set of categories in use is consulted only when CategoryIds is empty.
            var used = new HashSet<long>(new FilteredElementCollector(doc).WhereElementIsNotElementType().Where(e => e.Category != null).Select(e => e.Category.Id.Value));
            // Non-model categories are never offered, even when listed in CategoryIds, and the
            // list is sorted by name. For example, CategoryIds holding only the walls id offers
            // Walls even if the model has no walls.
            var categories = doc.Settings.Categories.Cast<Category>()
                .Where(c => c.CategoryType == CategoryType.Model && (CategoryIds != null && CategoryIds.Count > 0 ? CategoryIds.Contains(c.Id.Value) : used.Contains(c.Id.Value)))
                .OrderBy(c => c.Name).ToList();
            checkedListBoxCategories.Items.Clear();
            foreach (var c in categories)
                checkedListBoxCategories.Items.Add(new Item { Category = c }, PreselectedCategories != null && PreselectedCategories.Any(p => p.Id == c.Id));
            if (ShowDialog() != DialogResult.OK) return false;
            // Checked items come back in the list's name order, not in the order they were ticked.
            SelectedCategories = checkedListBoxCategories.CheckedItems.Cast<Item>().Select(i => i.Category).ToList();
            return true;
        }
    }
}
