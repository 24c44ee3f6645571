using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.Forms
{
    /// <summary>
    /// Lists family types (those of a category, or those given) by family and type name; the one picked is
    /// SelectedElementId when the dialog closes with OK.
    /// </summary>
    public class CategoryBrowserForm : Form
    {
        private readonly Category _category;
        private readonly ListBox listBoxTypes = new ListBox();
        private readonly CheckBox checkBoxKeepOldDimensions = new CheckBox();
        private readonly Button buttonEditFamilySet = new Button();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonClose = new Button();
        private List<FamilySymbol> _symbols = new List<FamilySymbol>();

        public ElementId SelectedElementId { get; private set; }

        /// <param name="category">The category whose types are listed; null when the types are given.</param>
        public CategoryBrowserForm(Category category)
        {
            _category = category;
            Name = "CategoryBrowserForm";
            Width = 420;
            Height = 460;
            StartPosition = FormStartPosition.CenterParent;
            listBoxTypes.Name = "listBoxTypes";
            listBoxTypes.Dock = DockStyle.Fill;
            listBoxTypes.DoubleClick += (s, e) => { if (listBoxTypes.SelectedIndex >= 0) buttonOk.PerformClick(); };
            checkBoxKeepOldDimensions.Name = "checkBoxKeepOldDimensions";
            checkBoxKeepOldDimensions.Text = Ac.Mui.Localization.GetString("checkBoxKeepOldDimensions");
            buttonEditFamilySet.Name = "buttonEditFamilySet";
            buttonEditFamilySet.Text = Ac.Mui.Localization.GetString("buttonEditFamilySet");
            buttonOk.Name = "buttonOk";
            buttonOk.Text = Ac.Mui.Localization.GetString("buttonOk");
            buttonOk.Click += (s, e) =>
            {
                SelectedElementId = listBoxTypes.SelectedIndex >= 0 ? _symbols[listBoxTypes.SelectedIndex].Id : null;
                DialogResult = DialogResult.OK;
            };
            buttonClose.Name = "buttonClose";
            buttonClose.Text = Ac.Mui.Localization.GetString("buttonClose");
            buttonClose.DialogResult = DialogResult.Cancel;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { buttonClose, buttonOk, buttonEditFamilySet, checkBoxKeepOldDimensions });
            Controls.Add(listBoxTypes);
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonClose;
        }

        public void ShowKeepOldDimensionsCheckBox(bool visible) => checkBoxKeepOldDimensions.Visible = visible;
        public void buttonEditFamilySetVisible(bool visible) => buttonEditFamilySet.Visible = visible;
        public void buttonCloseVisible(bool visible) => buttonClose.Visible = visible;
        public void buttonOkVisible(bool visible) => buttonOk.Visible = visible;

        /// <summary>Lists the given types (of the category, when the form has one); selectedId (may be null) is preselected.</summary>
        public void InitializeForSpecifiedFamilies(UIApplication uiApp, HashSet<ElementId> symbolIds, ElementId selectedId)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            _symbols = symbolIds.Select(id => doc.GetElement(id)).OfType<FamilySymbol>()
                .Where(s => _category == null || (s.Category != null && s.Category.Id == _category.Id))
                .OrderBy(s => s.FamilyName).ThenBy(s => s.Name).ToList();
            listBoxTypes.Items.Clear();
            foreach (FamilySymbol symbol in _symbols)
                listBoxTypes.Items.Add(symbol.FamilyName + " : " + symbol.Name);
            listBoxTypes.SelectedIndex = selectedId == null ? -1 : _symbols.FindIndex(s => s.Id == selectedId);
        }
    }
}
