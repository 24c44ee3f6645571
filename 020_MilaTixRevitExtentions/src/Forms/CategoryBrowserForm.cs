/*
 * Shows the family types of one category in the active document, sorted by family name and then
 * type name, and returns the type the user confirms. One of the three Initialize methods sets the
 * application and category. Each Initialize call, and each Include/Exclude call, refills the list.
 * Family filters and type filters build up in two lists, and a type is listed only when it passes
 * all of them. OK first runs an optional callback that can keep the dialog open. The type-name
 * button stores its naming result on the controller, and it works only when a controller was
 * given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Forms
{
    /// <summary>
    /// The family type browser: the types of a category's families (those the family filters keep), one picked by the
    /// user. OK hands the type picked to the OK callback (the replacing of a CategoryBrowserController); the dialog
    /// closes with OK when it succeeds. The type-name configuration button sets how the types the replacing makes are
    /// named.
    /// </summary>
    public class CategoryBrowserForm : Form
    {
        /// <summary>
        /// Holds TypeItem objects. DisplayMember "Text" makes each row show TypeItem.Text rather
        /// than the object's ToString.
        /// </summary>
        private readonly ListBox listBoxTypes = new ListBox();
        private readonly CheckBox checkBoxKeepOldDimensions = new CheckBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();
        private readonly Button buttonTypeNameConfiguration = new Button();
        private readonly Button buttonEditFamily = new Button();

        /// <summary>
        /// FillTypes does nothing until both _uiApp and _categoryId are set. Filters added before
        /// an Initialize call take effect only when that call refills the list.
        /// </summary>
        private UIApplication _uiApp;
        private ElementId _categoryId;
        private CategoryBrowserController _controller;
        /// <summary>
        /// When null, OK accepts any picked type. When the callback returns false, the dialog stays
        /// open.
        /// </summary>
        private Func<FamilySymbol, bool> _okCallBack;
        /// <summary>
        /// Filters are only ever added, so repeated Include/Exclude or Initialize calls narrow the
        /// list further. For example, an include followed by an exclude must both hold for a type
        /// to be listed.
        /// </summary>
        private readonly List<Func<Family, bool>> _familyFilters = new List<Func<Family, bool>>();
        private readonly List<Func<FamilySymbol, bool>> _typeFilters = new List<Func<FamilySymbol, bool>>();

        public CategoryBrowserForm() : this(null)
        {
        }

        public CategoryBrowserForm(Form owner)
        {
            Owner = owner;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(420, 480);
            listBoxTypes.Name = "listBoxTypes";
            listBoxTypes.SetBounds(10, 10, 385, 340);
            // Anchored on all four sides so the list grows with the form. The controls anchored to
            // the bottom keep their distance from the lower edge.
            listBoxTypes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listBoxTypes.DisplayMember = "Text";
            checkBoxKeepOldDimensions.Name = "checkBoxKeepOldDimensions";
            checkBoxKeepOldDimensions.Text = Ac.Mui.Localization.GetString("checkBoxKeepOldDimensions");
            checkBoxKeepOldDimensions.SetBounds(10, 360, 385, 22);
            checkBoxKeepOldDimensions.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            // The check box, the type-name button and the edit-family button start hidden. The
            // caller shows them through the matching visibility methods.
            checkBoxKeepOldDimensions.Visible = false;
            buttonTypeNameConfiguration.Name = "buttonTypeNameConfiguration";
            buttonTypeNameConfiguration.Text = Ac.Mui.Localization.GetString("buttonTypeNameConfiguration");
            buttonTypeNameConfiguration.SetBounds(10, 400, 150, 25);
            buttonTypeNameConfiguration.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonTypeNameConfiguration.Visible = false;
            buttonTypeNameConfiguration.Click += buttonTypeNameConfiguration_Click;
            buttonEditFamily.Name = "buttonEditFamily";
            buttonEditFamily.Text = Ac.Mui.Localization.GetString("buttonEditFamily");
            buttonEditFamily.SetBounds(10, 430, 150, 25);
            buttonEditFamily.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonEditFamily.Visible = false;
            buttonOk.Name = "buttonOk";
            buttonOk.Text = Ac.Mui.Localization.GetString("globalCaptionOK");
            buttonOk.SetBounds(235, 400, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // buttonOk gets no DialogResult, so a click does not close the form by itself.
            // buttonOk_Click decides whether the form closes.
            buttonOk.Click += buttonOk_Click;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = Ac.Mui.Localization.GetString("globalCaptionCancel");
            buttonCancel.SetBounds(320, 400, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Cancel, or Escape through CancelButton, closes the form with DialogResult.Cancel and
            // leaves SelectedElementId untouched.
            buttonCancel.DialogResult = DialogResult.Cancel;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { listBoxTypes, checkBoxKeepOldDimensions, buttonTypeNameConfiguration, buttonEditFamily, buttonOk, buttonCancel });
        }

        /// <summary>The type picked when the dialog closed with OK.</summary>
        public ElementId SelectedElementId { get; private set; }

        public void buttonOkCallBack(Func<FamilySymbol, bool> callBack)
        {
            _okCallBack = callBack;
        }

        public void cbKeepOldDimensionsCallBack(EventHandler checkedChanged)
        {
            // Attached with +=, so each call adds one more handler rather than replacing the
            // previous one.
            checkBoxKeepOldDimensions.CheckedChanged += checkedChanged;
        }

        /// <summary>Lists the category's types (of the active document).</summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<long> ids, Form owner, CategoryBrowserController controller)
        {
            _uiApp = uiApp;
            _categoryId = categoryId;
            _controller = controller;
            FillTypes();
        }

        /// <summary>Only the families of the category whose parameter holds the value are listed.</summary>
        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId categoryId, BuiltInParameter parameter, StorageType storageType, int value)
        {
            // Keeps a family only when HasValue is true. A family lacking the parameter, or
            // holding it with another storage type, is dropped.
            _familyFilters.Add(f => HasValue(f, parameter, storageType, value));
            FillTypes();
        }

        /// <summary>The families of the category whose parameter holds the value are not listed.</summary>
        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId categoryId, BuiltInParameter parameter, StorageType storageType, int value)
        {
            // The negation means a family without the parameter, or with a different storage type
            // or value, stays listed.
            _familyFilters.Add(f => !HasValue(f, parameter, storageType, value));
            FillTypes();
        }

        public void buttonTypeNameConfigurationVisible(bool visible)
        {
            buttonTypeNameConfiguration.Visible = visible;
        }

        public void ShowKeepOldDimensionsCheckBox(bool visible)
        {
            checkBoxKeepOldDimensions.Visible = visible;
        }

        public void buttonEditFamilySetVisible(bool visible)
        {
            buttonEditFamily.Visible = visible;
        }

        public void buttonCloseVisible(bool visible)
        {
            buttonCancel.Visible = visible;
        }

        public void buttonOkVisible(bool visible)
        {
            buttonOk.Visible = visible;
        }

        /// <summary>Lists the category's types that every one of the elements can take.</summary>
        public void InitializeForTypeChange(UIApplication uiApp, ElementId categoryId, List<Element> elements)
        {
            _uiApp = uiApp;
            _categoryId = categoryId;
            // A type is kept only if every element accepts it through IsValidType. With an empty
            // element list, All is true and every type of the category passes.
            _typeFilters.Add(s => elements.All(e => e.IsValidType(s.Id)));
            FillTypes();
        }

        /// <summary>Lists the given types (of one category); selectedId (may be null) is the one picked first.</summary>
        public void InitializeForSpecifiedFamilies(UIApplication uiApp, HashSet<ElementId> symbolIds, ElementId selectedId)
        {
            _uiApp = uiApp;
            // The category comes from the first id whose element has a category. If no id
            // resolves, _categoryId stays null and FillTypes lists nothing. If the ids span
            // several categories, only types of that first category can appear.
            _categoryId = symbolIds.Select(id => uiApp.ActiveUIDocument.Document.GetElement(id)).FirstOrDefault(s => s?.Category != null)?.Category.Id;
            _typeFilters.Add(s => symbolIds.Contains(s.Id));
            FillTypes();
            // FillTypes has already selected the first row. That selection is replaced only when
            // selectedId matches a listed type.
            TypeItem selected = listBoxTypes.Items.OfType<TypeItem>().FirstOrDefault(i => i.Symbol.Id == selectedId);
            if (selected != null)
                listBoxTypes.SelectedItem = selected;
        }

        public void SetFormCaption(string caption)
        {
            Text = caption;
        }

        private static bool HasValue(Family family, BuiltInParameter parameter, StorageType storageType, int value)
        {
            // A null family, or a family without the parameter, gives a null p and therefore
            // false.
            Parameter p = family?.get_Parameter(parameter);
            // The storage type is checked before AsInteger. For example, with StorageType.Integer
            // and value 1, a parameter stored as Integer 1 matches, but a Double parameter never
            // matches.
            return p != null && p.StorageType == storageType && p.AsInteger() == value;
        }

        private class TypeItem
        {
            public FamilySymbol Symbol;
            /// <summary>
            /// For example, family "Door" with type "900x2100" displays as "Door : 900x2100".
            /// </summary>
            public string Text => Symbol.FamilyName + " : " + Symbol.Name;
        }

        private void FillTypes()
        {
            if (_uiApp == null || _categoryId == null)
                return;
            // Cleared first so that each refill after a new filter does not append duplicate rows.
            listBoxTypes.Items.Clear();
            // Keeps types whose category id equals _categoryId and that pass every family filter
            // (applied to s.Family) and every type filter. An empty filter list passes everything.
            foreach (FamilySymbol symbol in new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(s => s.Category != null && s.Category.Id == _categoryId && _familyFilters.All(f => f(s.Family)) && _typeFilters.All(f => f(s)))
                .OrderBy(s => s.FamilyName).ThenBy(s => s.Name))
                listBoxTypes.Items.Add(new TypeItem { Symbol = symbol });
            // Preselecting the first row lets OK work without a click. An empty list leaves no
            // selection, so OK does nothing.
            if (listBoxTypes.Items.Count > 0)
                listBoxTypes.SelectedIndex = 0;
        }

        /// <summary>
        /// Null when no row is selected.
        /// </summary>
        private FamilySymbol SelectedSymbol => (listBoxTypes.SelectedItem as TypeItem)?.Symbol;

        private void buttonOk_Click(object sender, EventArgs e)
        {
            FamilySymbol symbol = SelectedSymbol;
            if (symbol == null)
                return;
            // The callback runs before anything is recorded. On false, SelectedElementId and
            // DialogResult are left as they were.
            if (_okCallBack != null && !_okCallBack(symbol))
                return;
            // SelectedElementId is set before DialogResult, so a caller reading it after
            // ShowDialog returns OK sees the picked type.
            SelectedElementId = symbol.Id;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Opens the type-name configuration for the family of the type picked; its naming goes to the controller.</summary>
        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            FamilySymbol symbol = SelectedSymbol;
            // _controller is set only by Initialize. In the type-change and specified-families
            // modes, this button does nothing.
            if (symbol == null || _controller == null)
                return;
            using (NamingConfigurationForm naming = new NamingConfigurationForm())
            {
                naming.Initialize("", symbol, _categoryId.Value);
                // Only an OK result with a non-null ntnReturn replaces the controller's
                // TypeNaming. Cancelling keeps the earlier naming.
                if (naming.ShowDialog(this) == DialogResult.OK && naming.ntnReturn != null)
                    _controller.TypeNaming = naming.ntnReturn;
            }
        }
    }
}
