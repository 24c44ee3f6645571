using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI.ElementViewController;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The "Modify elements" browser: lays the elements out as a table (a row per element, a column per parameter)
    /// and hands it to its BidBrowserModify2 (tree of groups + grid). The columns shown are those the settings file
    /// (sp_&lt;Category&gt;.xml, a list of ParameterInfo) names, or all of them when it names none; the grouping is
    /// the controller's (grouping_sp_&lt;Category&gt;.xml).
    /// </summary>
    public class ElementBrowserModify2 : UserControl
    {
        /// <summary>The dynamic section box check box's state, kept for the next browser of the session.</summary>
        public static bool dynamicCheckboxCheckedSessionVar;

        public BidBrowserModify2 bidBrowser;
        public BidBrowserControler controler;
        /// <summary>Shows, isolates and selects the grid's elements in the project.</summary>
        public ElementViewControl _bem;
        public DataTable _dataTable;
        public List<Document> _allDocuments;
        public List<ElementInfoCS> _allElements;
        public HashSet<ElementInfoCS> selectedElements;
        public List<Category> SelectedCategories = new List<Category>();
        public IList<Autodesk.Revit.DB.SchedulableField> _schedulableFields;
        public string BidLibraryLocation;
        /// <summary>Off while the form recalculates values, so the grid's edits are not written back meanwhile.</summary>
        public bool ExecuteUpdater = true;
        public UIApplication uiApp;
        /// <summary>Whether the grid menu offers the calculate value, copy, paste and copy value commands.</summary>
        public bool IncludeCalculateValue = true;
        public bool IncludeCopy = true;
        public bool IncludePaste = true;
        public bool IncludeCopyValue = true;

        private string _settingsFile;
        private HashSet<long> _categoryIds;

        /// <summary>Raised with the new category caption (a string) as sender.</summary>
        public event EventHandler SelectedCategoriesChanged;
        public event DataGridViewCellFormattingEventHandler CellFormatting
        {
            add { bidBrowser.DataGridView.CellFormatting += value; }
            remove { bidBrowser.DataGridView.CellFormatting -= value; }
        }

        public ElementBrowserModify2()
        {
            bidBrowser = new BidBrowserModify2();
            bidBrowser.Dock = DockStyle.Fill;
            bidBrowser.Name = "bidBrowser";
            Controls.Add(bidBrowser);
        }

        /// <summary>Sets the settings file (sp_&lt;Category&gt;.xml) the columns are read from.</summary>
        public void Init(string categorySelectedParametersXmlFile)
        {
            _settingsFile = categorySelectedParametersXmlFile;
        }

        public void SetSelectedCategories(List<Document> allDocuments, HashSet<ElementId> categories)
        {
            _allDocuments = allDocuments;
            Document doc = allDocuments?.FirstOrDefault();
            SelectedCategories = categories.Select(id => doc == null ? null : Category.GetCategory(doc, id)).Where(c => c != null).ToList();
            SelectedCategoriesChanged?.Invoke(SelectedCategories.Count == 1 ? SelectedCategories[0].Name : "", EventArgs.Empty);
        }

        /// <summary>
        /// Lays the elements out and shows them. False (nothing shown) when there are none or one of their categories
        /// is not in categoryIds (null: any). selectedCategoriesName gets the one category's name ("Default" for several)
        /// when the caller has none.
        /// </summary>
        public bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            HashSet<long> categoryIds, bool includeTypes, ref string selectedCategoriesName, bool useModelessBem)
        {
            if (elements == null || elements.Count == 0)
                return false;
            List<Category> categories = elements.Select(e => e.Element.Category).Where(c => c != null)
                .GroupBy(c => c.Id.Value).Select(g => g.First()).ToList();
            if (categoryIds != null && categoryIds.Count > 0 && categories.Any(c => !categoryIds.Contains(c.Id.Value)))
                return false;
            this.uiApp = uiApp;
            _allDocuments = allDocuments;
            _allElements = elements;
            this.selectedElements = selectedElements;
            if (SelectedCategories == null || SelectedCategories.Count == 0)
                SelectedCategories = categories;
            if (string.IsNullOrEmpty(selectedCategoriesName))
                selectedCategoriesName = SelectedCategories.Count == 1 ? SelectedCategories[0].Name : "Default";
            _bem = new ElementViewControl(uiApp);
            FillBrowser();
            return true;
        }

        public bool Init(UIApplication uiApp, Dictionary<Element, List<Element>> elementsDictionary, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, HashSet<long> categoryIds, bool includeTypes, ref string selectedCategoriesName,
            Dictionary<long, long> elementSpaceDictionary, MilaTix.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun.IInterferenceRun interferenceRunManager)
        {
            bidBrowser.ElementsDictionary = elementsDictionary;
            bidBrowser.elementSpaceDictionary = elementSpaceDictionary;
            bidBrowser.InterferenceRunManager = interferenceRunManager;
            return Init(uiApp, allDocuments, elements, selectedElements, categoryIds, includeTypes, ref selectedCategoriesName, false);
        }

        public bool Init(UIApplication uiApp, Dictionary<Element, List<Element>> elementsDictionary, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, HashSet<long> categoryIds, bool includeTypes, ref string selectedCategoriesName,
            Dictionary<long, long> elementSpaceDictionary, MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable.IInterferenceRun interferenceRunManager,
            DataTable elementRelations, DataTable aditionalInfo)
        {
            bidBrowser.ElementsDictionary = elementsDictionary;
            bidBrowser.elementSpaceDictionary = elementSpaceDictionary;
            bidBrowser.InterferenceRunManagerTable = interferenceRunManager;
            return Init(uiApp, allDocuments, elements, selectedElements, categoryIds, includeTypes, ref selectedCategoriesName, false);
        }

        /// <summary>Shows the element types of the categories (those of all documents) in place of elements.</summary>
        public void InitTypes(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<long> categories)
        {
            foreach (Document doc in allDocuments)
                foreach (Element type in new FilteredElementCollector(doc).WhereElementIsElementType())
                    if (type.Category != null && categories.Contains(type.Category.Id.Value))
                        elements.Add(new ElementInfoCS(type, true));
            string name = null;
            Init(uiApp, allDocuments, elements, new HashSet<ElementInfoCS>(), null, true, ref name, false);
        }

        /// <summary>The browser's elements.</summary>
        public List<Element> GetAllElementsAsElements()
        {
            return (_allElements ?? new List<ElementInfoCS>()).Select(e => e.Element).ToList();
        }

        /// <summary>The browser's elements.</summary>
        public List<ElementInfoCS> GetAllElements()
        {
            return _allElements;
        }

        /// <summary>The elements of the grid's rows (those the chosen tree node shows).</summary>
        public List<Element> GetGridViewElements()
        {
            List<Element> elements = new List<Element>();
            if (!bidBrowser.dataGridView.Columns.Contains(ElementsToDataTable.ElementColumnName))
                return elements;
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
                if (row.Cells[ElementsToDataTable.ElementColumnName].Value is ElementInfoCS info)
                    elements.Add(info.Element);
            return elements;
        }

        /// <summary>Reads the elements' values again into a new table and shows it (grouping kept).</summary>
        public void RefreshDataHEAVY(bool keepSelection, bool updateTree)
        {
            if (_allElements == null)
                return;
            FillBrowser();
        }

        /// <summary>Reads the grouping and the columns from the settings files again.</summary>
        public void RefreshConfiguration()
        {
            RefreshDataHEAVY(false, true);
        }

        /// <summary>Puts back the grid's column widths and sort as the browser last had them.</summary>
        public void RestoreFormState()
        {
            bidBrowser.SetUiData();
        }

        /// <summary>Cancel: the grid's pending edits are dropped.</summary>
        public void ButtonCancelClicked()
        {
            _dataTable?.RejectChanges();
        }

        public void DataGridView_CellFormattingSchedule(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        private void FillBrowser()
        {
            ElementsToDataTable convertor = new ElementsToDataTable(false);
            HashSet<string> hidden = new HashSet<string>();
            Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
            Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>();
            _dataTable = convertor.BuildTable(_allElements, hidden, ref allParameters, ref commonParameters, _allDocuments);
            if (controler is ElementInfoControlerModify2 modify2)
                modify2.AvailableParameters = allParameters.Values.ToList();
            List<string> visible = SelectedParameterNames().Where(n => _dataTable.Columns.Contains(n)).ToList();
            if (visible.Count == 0)
                visible = _dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => !hidden.Contains(n)).ToList();
            bidBrowser.Init(uiApp, _dataTable, visible, controler, _allElements, _allDocuments);
        }

        private List<string> SelectedParameterNames()
        {
            if (string.IsNullOrEmpty(_settingsFile))
                return new List<string>();
            List<ParameterInfo> selected = null;
            try
            {
                selected = ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _settingsFile) as List<ParameterInfo>;
            }
            catch { }
            return (selected ?? new List<ParameterInfo>()).Where(p => p != null && !string.IsNullOrEmpty(p.Name)).Select(p => p.Name).ToList();
        }
    }
}
