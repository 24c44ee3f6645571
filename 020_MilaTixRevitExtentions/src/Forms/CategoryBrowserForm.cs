using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Forms
{
    /// <summary>
    /// Lists the family types of a category ("Family : Type") to pick one: for a replacement (OK runs the given
    /// callback with the type and closes when it succeeded) or for a type change (OK gives the type in SelectedElementId).
    /// </summary>
    public class CategoryBrowserForm : Form
    {
        private readonly List<FamilySymbol> _symbols = new List<FamilySymbol>();
        private Func<ElementId, bool> _okCallBack;
        private ElementId _categoryId;
        internal ListBox listBoxTypes;
        internal CheckBox cbKeepOldDimensions;
        internal Button buttonOK;
        internal Button buttonClose;
        internal Button buttonEditFamilySet;
        internal Button buttonTypeNameConfiguration;

        /// <summary>The type picked, after OK.</summary>
        public ElementId SelectedElementId { get; private set; }

        public CategoryBrowserForm(IWin32Window owner)
        {
            Width = 420;
            Height = 500;
            StartPosition = FormStartPosition.CenterParent;
            listBoxTypes = new ListBox { Name = "listBoxTypes", Dock = DockStyle.Fill };
            cbKeepOldDimensions = new CheckBox { Name = "cbKeepOldDimensions", Text = Ac.Mui.Localization.GetString("cbKeepOldDimensions", "Keep old dimensions"), Dock = DockStyle.Bottom, Visible = false };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Dock = DockStyle.Right };
            buttonClose = new Button { Name = "buttonClose", Text = Ac.Mui.Localization.GetString("buttonClose", "Close"), Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            buttonEditFamilySet = new Button { Name = "buttonEditFamilySet", Text = Ac.Mui.Localization.GetString("buttonEditFamilySet", "Edit family set"), Dock = DockStyle.Left, Visible = false };
            buttonTypeNameConfiguration = new Button { Name = "buttonTypeNameConfiguration", Text = Ac.Mui.Localization.GetString("buttonTypeNameConfiguration", "Type naming"), Dock = DockStyle.Left, Visible = false };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            bottom.Controls.AddRange(new Control[] { buttonOK, buttonClose, buttonEditFamilySet, buttonTypeNameConfiguration });
            Controls.Add(listBoxTypes);
            Controls.Add(cbKeepOldDimensions);
            Controls.Add(bottom);
            CancelButton = buttonClose;
            buttonOK.Click += buttonOK_Click;
            buttonTypeNameConfiguration.Click += buttonTypeNameConfiguration_Click;
        }

        public void buttonOkCallBack(Func<ElementId, bool> callBack) => _okCallBack = callBack;

        public void cbKeepOldDimensionsCallBack(EventHandler checkedChanged) => cbKeepOldDimensions.CheckedChanged += checkedChanged;

        /// <summary>Lists the category's types for replacing the elements of the ids.</summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<ElementId> ids, Form dialogHost, CategoryBrowserController controller) =>
            FillTypes(uiApp.ActiveUIDocument.Document, categoryId);

        /// <summary>Lists the category's types for changing the elements' type.</summary>
        public void InitializeForTypeChange(UIApplication uiApp, ElementId categoryId, List<Element> elements) =>
            FillTypes(uiApp.ActiveUIDocument.Document, categoryId);

        private void FillTypes(Document document, ElementId categoryId)
        {
            _categoryId = categoryId;
            _symbols.Clear();
            _symbols.AddRange(new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(s => s.Category != null && s.Category.Id == categoryId).OrderBy(s => s.FamilyName).ThenBy(s => s.Name));
            ShowTypes();
        }

        private void ShowTypes()
        {
            listBoxTypes.Items.Clear();
            foreach (var s in _symbols) listBoxTypes.Items.Add(new TypeItem(s));
        }

        /// <summary>Leaves out the types (or families) whose built-in parameter holds the value.</summary>
        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId categoryId, BuiltInParameter parameter, StorageType storageType, int value)
        {
            _symbols.RemoveAll(s => s.Category.Id == categoryId && Holds(s, parameter, storageType, value));
            ShowTypes();
        }

        /// <summary>Keeps only the types (or families) whose built-in parameter holds the value.</summary>
        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId categoryId, BuiltInParameter parameter, StorageType storageType, int value)
        {
            _symbols.RemoveAll(s => s.Category.Id == categoryId && !Holds(s, parameter, storageType, value));
            ShowTypes();
        }

        private static bool Holds(FamilySymbol symbol, BuiltInParameter parameter, StorageType storageType, int value)
        {
            var p = symbol.get_Parameter(parameter) ?? symbol.Family?.get_Parameter(parameter);
            return p != null && p.StorageType == storageType && p.AsInteger() == value;
        }

        public void ShowKeepOldDimensionsCheckBox(bool visible) => cbKeepOldDimensions.Visible = visible;

        public void buttonTypeNameConfigurationVisible(bool visible) => buttonTypeNameConfiguration.Visible = visible;

        public void buttonEditFamilySetVisible(bool visible) => buttonEditFamilySet.Visible = visible;

        public void buttonCloseVisible(bool visible) => buttonClose.Visible = visible;

        public void buttonOkVisible(bool visible) => buttonOK.Visible = visible;

        public void SetFormCaption(string caption) => Text = caption;

        private FamilySymbol Picked => (listBoxTypes.SelectedItem as TypeItem)?.Symbol;

        private sealed class TypeItem
        {
            public TypeItem(FamilySymbol symbol) { Symbol = symbol; }
            public FamilySymbol Symbol { get; }
            public override string ToString() => Symbol.FamilyName + " : " + Symbol.Name;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            var symbol = Picked;
            if (symbol == null) return;
            SelectedElementId = symbol.Id;
            if (_okCallBack != null && !_okCallBack(symbol.Id)) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Opens the naming of new types of the picked type's family.</summary>
        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            var symbol = Picked;
            if (symbol == null) return;
            using (var f = new NamingConfigurationForm())
            {
                f.Initialize("", symbol, _categoryId.Value);
                f.ShowDialog(this);
            }
        }
    }
}
