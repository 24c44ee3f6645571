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
        /// <summary>The grid menu's "Copy value" and "Calculate value" items; null while the browser has none.</summary>
        public ToolStripMenuItem menuItemCopyValue;
        public ToolStripMenuItem miCalculateValue;
        /// <summary>The dialog's saved configurations (set by its InitController); its formulas are those "Calculate value" offers and keeps.</summary>
        public MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.MultiConfigurationController2 FormMultiConfigurationController;

        /// <summary>The settings file (sp_&lt;Category&gt;.xml) the columns are read from.</summary>
        public string _specifiedParametersFileName;
        /// <summary>Columns commands wrote to, shown besides those of the settings file.</summary>
        private List<string> _addedParameters = new List<string>();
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
            bidBrowser.RowDeleted += bidBrowser_RowDeleted;
            Controls.Add(bidBrowser);
            bidBrowser.dataGridView.CellValueChanged += DataGridView_CellValueChanged;
            bidBrowser.TreeAfterSelect += bidBrowser_TreeAfterSelect;
            // The rows' element columns are in the grid (the commands read a row's element there) but not shown.
            bidBrowser.dataGridView.ColumnAdded += (s, e) => e.Column.Visible = !hiddenColumns.Contains(e.Column.Name);
        }

        /// <summary>Sets the settings file (sp_&lt;Category&gt;.xml) the columns are read from.</summary>
        public void Init(string categorySelectedParametersXmlFile)
        {
            _specifiedParametersFileName = categorySelectedParametersXmlFile;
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
            _bem = new ElementViewControl(uiApp, bidBrowser.dataGridView);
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
            bidBrowser.ElementRelations = elementRelations;
            bidBrowser.AdditionalInfo = aditionalInfo;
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
            controler = controler ?? new ElementInfoControlerModify2("grouping_" + _specifiedParametersFileName, _specifiedParametersFileName);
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
        public void RefreshDataHEAVY(bool updateFilter, bool reSetColumns)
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

        /// <summary>Marks a cell whose column is a parameter none of the schedulable fields (_schedulableFields) is.</summary>
        public void DataGridView_CellFormattingSchedule(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_schedulableFields == null || e.ColumnIndex < 0 || e.RowIndex < 0)
                return;
            string column = bidBrowser.DataGridView.Columns[e.ColumnIndex].Name;
            if (allParameters.TryGetValue(column, out ParameterInfo parameter)
                && !_schedulableFields.Any(f => f.ParameterId != ElementId.InvalidElementId && f.ParameterId.Value == parameter.ParameterId))
                e.CellStyle.BackColor = MilaTix.Wpf.Controls.SharedResourcesExtensions.GetColor(MilaTix.Wpf.Styles.ThemeResourceKey.Theme15_ControlBrushKey);
        }

        /// <summary>Writes an edited cell into its row's element's parameter (the column's name); not while ExecuteUpdater is off.</summary>
        public void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            WriteCell(e, false);
        }

        /// <summary>Writes an edited cell into the type of its row's element (the column names the type's parameter).</summary>
        public void DataGridView_CellValueChangedTypeParam(object sender, DataGridViewCellEventArgs e)
        {
            WriteCell(e, true);
        }

        private void WriteCell(DataGridViewCellEventArgs e, bool typeParameter)
        {
            if (!ExecuteUpdater || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            DataGridView grid = bidBrowser.dataGridView;
            ElementInfoCS info = grid.Columns.Contains(ElementsToDataTable.ElementColumnName) ? grid.Rows[e.RowIndex].Cells[ElementsToDataTable.ElementColumnName].Value as ElementInfoCS : null;
            if (info == null || info.ReadOnly || !info.Element.IsValidObject)
                return;
            Element target = typeParameter ? MilaTix.ElementUtils.ElementInfoUtils.GetObjectTypeAsElement(info.Element) : info.Element;
            Parameter parameter = target?.LookupParameter(grid.Columns[e.ColumnIndex].Name);
            if (parameter == null || parameter.IsReadOnly)
                return;
            object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (parameter.StorageType == StorageType.Double && value is double number)
                value = MilaTix.Revit.UnitUtilities.MyUnit.CovertToAPI(number, target.Document, parameter.Definition.GetDataType());
            Transaction transaction = MilaTix.Revit.Extentions.Utilities.TransactionUtilities.StartIfNone(target.Document, Ac.Mui.Localization.GetString("menuItemChangeValue"));
            MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValueNonApi(target.Document, parameter, value);
            MilaTix.Revit.Extentions.Utilities.TransactionUtilities.Commit(transaction);
        }

        /// <summary>
        /// "Set zone" of the grid menu (shown for MEP spaces only: Modify2CommonCommandsCntroller.VisibilityAndRoomData's SetMenuItemSetZone):
        /// the selected spaces go into the zone picked, or into a new zone of the name entered, as the bid data grid's
        /// command does (UcBidData.ChangeSpaceZone); zones left empty are deleted.
        /// </summary>
        public void menuItemSetZone_Click(object sender, EventArgs e)
        {
            List<Autodesk.Revit.DB.Mechanical.Space> spaces = MilaTix.ElementUtils.ElementListExtensions.ConvertToSpaces(GetSelectedElements());
            if (spaces.Count == 0)
                return;
            Document document = uiApp.ActiveUIDocument.Document;
            List<Autodesk.Revit.DB.Mechanical.Zone> zones = MilaTix.ElementUtils.CollectorUtils.GetZones(document);
            List<KeyValuePair<string, object>> pairs = zones.Select(z => new KeyValuePair<string, object>(z.Name, z)).ToList();
            pairs.Add(new KeyValuePair<string, object>("<" + Ac.Mui.Localization.GetString("globalCaptionNewZone") + ">", null));
            MilaTix.Revit.Extentions.Forms.FormListSelector selector = new MilaTix.Revit.Extentions.Forms.FormListSelector(pairs);
            if (selector.ShowDialog() != DialogResult.OK)
                return;
            string newZoneName = null;
            if (selector.SelectedId == null)
            {
                FormGetValue getName = new FormGetValue(Ac.Mui.Localization.GetString("messageEnterNewZoneName"), typeof(string));
                if (getName.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(newZoneName = getName.ReturnValue as string))
                    return;
            }
            Transaction transaction = MilaTix.Revit.Extentions.Utilities.TransactionUtilities.StartIfNone(document, Ac.Mui.Localization.GetString("menuItemSetZone"));
            List<Element> processed = new List<Element>();
            if (selector.SelectedId is Autodesk.Revit.DB.Mechanical.Zone zone)
                MilaTix.Revit.Extentions.BIDGUI.UserControls.UcBidData.ChangeSpaceZone(document, spaces, zone, zones, ref processed);
            else
                MilaTix.Revit.Extentions.BIDGUI.UserControls.UcBidData.ChangeSpaceZone(document, spaces, newZoneName, zones, ref processed);
            MilaTix.Revit.Extentions.Utilities.TransactionUtilities.Commit(transaction);
            if (processed.Count > 0)
                RefreshDataLIGHT(string.Empty);
        }

        /// <summary>
        /// Puts the "Copy value" and "Calculate value" items (those the Include flags allow) at the end of the grid menu
        /// once (the controller moves them after its coordinate commands), and hides "Copy to clipboard" without IncludeCopy.
        /// The grid has no paste command: IncludePaste is only kept.
        /// </summary>
        private void AddGridCommands()
        {
            ContextMenuStrip menu = bidBrowser.GridContextMenu;
            if (menu.Items["menuItemCopyToClipboard"] != null)
                menu.Items["menuItemCopyToClipboard"].Visible = IncludeCopy;
            if (IncludeCopyValue && menuItemCopyValue == null)
            {
                menuItemCopyValue = new ToolStripMenuItem { Name = "menuItemCopyValue", Size = new System.Drawing.Size(203, 22), Text = Ac.Mui.Localization.GetString("menuItemCopyValue") };
                menuItemCopyValue.Click += menuItemCopyValue_Click;
                menu.Items.Add(menuItemCopyValue);
            }
            if (IncludeCalculateValue && miCalculateValue == null)
            {
                miCalculateValue = new ToolStripMenuItem { Name = "miCalculateValue", Size = new System.Drawing.Size(203, 22), Text = Ac.Mui.Localization.GetString("menuItemCalculateValue") };
                miCalculateValue.Click += miCalculateValue_Click;
                menu.Items.Add(miCalculateValue);
            }
        }

        /// <summary>
        /// "Copy value" (as the bid data grid's UcBidData.menuItemCopyValue_ClickTask): the parameter picked among the
        /// other visible columns (text, or of the selected column's storage) is copied into the selected column of the
        /// selected rows' elements (one row selected: of every row's element); linked elements are left.
        /// </summary>
        public void menuItemCopyValue_Click(object sender, EventArgs e)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            DataGridView grid = bidBrowser.dataGridView;
            string parameterName = null;
            Parameter parameterMain = null;
            List<Element> elements = null;
            Category category = null;
            if (!MilaTix.Revit.Extentions.BIDGUI.Utils.ParameterSelectionUtils.GetParameterNameFrom(grid, document, ref parameterName, ref parameterMain, ref elements, ref category) || elements.Count == 0)
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("messageNoSelectedElementsInTable"), menuItemCopyValue.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            List<KeyValuePair<string, Parameter>> available = grid.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && c.Name != parameterName)
                .Select(c => new KeyValuePair<string, Parameter>(c.Name, MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(elements[0], c.Name)))
                .Where(p => p.Value != null && (p.Value.StorageType == StorageType.String || p.Value.StorageType == parameterMain.StorageType)).ToList();
            Parameter parameter = new MilaTix.CommonControls.UI.GetValueViews.SelectItemWithListViewShower<Parameter>(new MilaTix.Common.Model.SelectItemViewModel<Parameter>(
                available.Select(p => MilaTix.Common.Model.DisplayModelExtensions.ToDisplayModel(p.Value, p.Key, p.Key)).OrderBy(p => p.Name).ToList()),
                Ac.Mui.Localization.GetString("globalCaptionSelectToWhatToCopy")).Show();
            if (parameter == null)
                return;
            if (elements.Count == 1)
                elements = MilaTix.Revit.Extentions.BIDGUI.Utils.BidDataUtils.GetGridViewRowsElements(grid);
            ExecuteUpdater = false;
            Transaction transaction = MilaTix.Revit.Extentions.Utilities.TransactionUtilities.StartIfNone(document, Ac.Mui.Localization.GetString("menuItemCopyValue"));
            int changed = elements.Count(element => !MilaTix.ElementUtils.DocumentUtils.IsElementLinked(element, document)
                && MilaTix.ElementUtils.ParameterUtilsAc.CopyParameterInstanceOrType(element, parameter.Definition.Name, parameterName));
            MilaTix.Revit.Extentions.Utilities.TransactionUtilities.Commit(transaction);
            ExecuteUpdater = true;
            if (changed > 0)
            {
                AddToAllParametersIfNeeded(parameterName, elements);
                RefreshDataLIGHT(parameterName);
            }
        }

        /// <summary>
        /// "Calculate value" (as the bid data grid's UcBidData.menuItemCalculateValue_Click_WithFormulasPersistance): the
        /// formula dialog over the selected column's parameter of the selected rows' elements (one row selected: of every
        /// row's element) writes each element's result; the formulas it edits are kept with the dialog's configuration.
        /// </summary>
        public void miCalculateValue_Click(object sender, EventArgs e)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            DataGridView grid = bidBrowser.dataGridView;
            string parameterName = null;
            Parameter param = null;
            List<Element> elements = null;
            Category category = null;
            if (!MilaTix.Revit.Extentions.BIDGUI.Utils.ParameterSelectionUtils.GetParameterNameFrom(grid, document, ref parameterName, ref param, ref elements, ref category))
                return;
            if (elements.Count == 1)
                elements = MilaTix.Revit.Extentions.BIDGUI.Utils.BidDataUtils.GetGridViewRowsElements(grid, "");
            try
            {
                bool isInstance = true;
                Parameter parameter = MilaTix.Revit.Extentions.BIDGUI.Utils.ParameterSelectionUtils.GetParameter(grid, parameterName, ref elements, ref isInstance);
                if (parameter == null)
                    return;
                ParameterInfo selected = new ParameterInfo(parameter, isInstance);
                MilaTix.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration.FormulasController formulas = FormMultiConfigurationController?._formulasController;
                MilaTix.Revit.Extentions.CalculateValue.ParameterFormulas parameterFormulas = formulas?.AvailableFormulasForParameters.Formulas?.Count > 0 ? formulas.GetFormulasForParameter(selected) : null;
                string formulaPath = System.IO.Path.Combine(BidLibraryLocation ?? "", document.DisplayUnitSystem == DisplayUnit.METRIC ? "M_FormulaCheckFamily.rfa" : "I_FormulaCheckFamily.rfa");
                MilaTix.Revit.Extentions.CalculateValue.CalculateValueWithFormulas frm = new MilaTix.Revit.Extentions.CalculateValue.CalculateValueWithFormulas(document,
                    SortMarkClasses.InstaceTextParametersGetter.GetAllVisibleParametersInfoForCalculateValue(document, category, selected.StorageType, true), elements, selected, parameterFormulas);
                frm.PathForFormulaCheckFamily = System.IO.File.Exists(formulaPath) ? formulaPath : string.Empty;
                ExecuteUpdater = false;
                if (frm.ShowDialog() == DialogResult.OK && frm.ElementsAfterCalculation != null && frm.ElementsAfterCalculation.Count > 0)
                {
                    Transaction transaction = MilaTix.Revit.Extentions.Utilities.TransactionUtilities.StartIfNone(document, Ac.Mui.Localization.GetString("menuItemCalculateValue"));
                    int changed = 0;
                    // Result i is element i's.
                    for (int i = 0; i < frm.ElementsAfterCalculation.Count; i++)
                    {
                        Parameter target = MilaTix.ElementUtils.ExtensionMethods.ElementParameterExtensions.GetParameter_InstanceOrType(frm.ElementsAfterCalculation[i], selected.Name);
                        if (target != null && MilaTix.ElementUtils.ExtensionMethods.ElementParameterExtensions.SetParameterValue(target, frm.SelectedCalculatedValues[i]))
                            changed++;
                    }
                    MilaTix.Revit.Extentions.Utilities.TransactionUtilities.Commit(transaction);
                    if (changed > 0)
                    {
                        AddToAllParametersIfNeeded(selected.Name, elements);
                        RefreshDataLIGHT(selected.Name);
                    }
                }
                if (frm.UpdateFormulas && formulas != null)
                {
                    formulas.AddUpdateFormulas(frm.FormulasForParameter);
                    FormMultiConfigurationController.SaveFormulasByCurrentSelectedParametersFile();
                }
            }
            catch (Exception ex)
            {
                MilaTix.Revit.Extentions.Utilities.ProgressUtilities.Hide();
                MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                ExecuteUpdater = true;
            }
        }

        /// <summary>The columns the browser keeps hidden, every parameter met and those all its elements have (set when it lays them out).</summary>
        public HashSet<string> hiddenColumns = new HashSet<string>();
        public Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
        public Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>();
        /// <summary>The parameters the rows can be grouped by.</summary>
        public Dictionary<string, ParameterInfo> groupingParameters = new Dictionary<string, ParameterInfo>();

        /// <summary>The grid rows that are selected or hold a selected cell, in grid order.</summary>
        public List<DataGridViewRow> GetSelectedRows()
        {
            DataGridView grid = bidBrowser.dataGridView;
            return grid.SelectedRows.Cast<DataGridViewRow>().Concat(grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow))
                .Distinct().OrderBy(r => r.Index).ToList();
        }

        /// <summary>The elements of the selected rows (GetSelectedRows).</summary>
        public List<Element> GetSelectedElements()
        {
            return GetSelectedRows().Select(r => (r.Cells[ElementsToDataTable.ElementColumnName].Value as ElementInfoCS)?.Element)
                .Where(e => e != null).ToList();
        }

        public List<DataGridViewColumn> GetSelectedColumns()
        {
            return bidBrowser.GetSelectedColumns();
        }

        public List<string> GetSelectedColumnsNames()
        {
            return GetSelectedColumns().Select(c => c.Name).ToList();

        }


        /// <summary>Replaces the browser's elements (shown at the next refresh).</summary>
        public void SetAllElememts(List<ElementInfoCS> elements)
        {
            _allElements = elements;
        }

        /// <summary>The elements of the category among those selected when the browser opened.</summary>
        public List<Element> GetSelectedElementsCategory(long categoryId)
        {
            return (selectedElements ?? new HashSet<ElementInfoCS>()).Select(e => e.Element)
                .Where(e => e.IsValidObject && e.Category != null && e.Category.Id.Value == categoryId).ToList();
        }

        /// <summary>The browser's elements of the category.</summary>
        public List<Element> GetAllElementsAsElementsForCategory(long categoryId)
        {
            return GetAllElementsAsElements().Where(e => e.IsValidObject && e.Category != null && e.Category.Id.Value == categoryId).ToList();
        }

        /// <summary>The categories of the browser's elements, by id.</summary>
        public Dictionary<long, Category> GetAllElementsCategories()
        {
            Dictionary<long, Category> categories = new Dictionary<long, Category>();
            foreach (Element element in GetAllElementsAsElements())
                if (element.Category != null && !categories.ContainsKey(element.Category.Id.Value))
                    categories.Add(element.Category.Id.Value, element.Category);
            return categories;
        }

        /// <summary>Adds the parameter (as the first of the elements that has it holds it) to the parameters the browser knows.</summary>
        public void AddToAllParametersIfNeeded(string parameterName, List<Element> elements)
        {
            if (string.IsNullOrEmpty(parameterName) || allParameters.ContainsKey(parameterName))
                return;
            Parameter parameter = (elements ?? new List<Element>()).Select(e => e.LookupParameter(parameterName)).FirstOrDefault(p => p != null);
            if (parameter != null)
                allParameters[parameterName] = new ParameterInfo(parameter);
        }

        /// <summary>Shows the parameter's column in the grid, now and after the browser is filled again.</summary>
        public void AddToSelectedParameters(string parameterName)
        {
            if (bidBrowser._visibleColumns == null)
                bidBrowser._visibleColumns = new List<string>();
            if (!string.IsNullOrEmpty(parameterName) && !bidBrowser._visibleColumns.Contains(parameterName))
                bidBrowser._visibleColumns.Add(parameterName);
            if (!string.IsNullOrEmpty(parameterName) && !_addedParameters.Contains(parameterName))
                _addedParameters.Add(parameterName);
        }

        /// <summary>
        /// Reads the columns a command changed (parameterName and parameterNames; all when both are empty) again for every
        /// row (a column is added when the table lacks it) and shows the grid again.
        /// </summary>
        public void RefreshDataLIGHT(string parameterName, List<string> parameterNames = null, bool refreshEditorBox = false, bool updateTree = true, bool keepSelection = false)
        {
            if (_dataTable == null)
                return;
            List<string> names = new List<string>(parameterNames ?? new List<string>());
            if (!string.IsNullOrEmpty(parameterName))
                names.Add(parameterName);
            if (names.Count == 0)
                names = _dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName)
                    .Where(n => n != ElementsToDataTable.ElementColumnName && n != ElementsToDataTable.EditableParametersColumnName).ToList();
            foreach (DataRow row in _dataTable.Rows)
                if (row.RowState != DataRowState.Deleted && row[ElementsToDataTable.ElementColumnName] is ElementInfoCS info)
                    foreach (string name in names)
                        ReadRow(row, info.Element, name);
            bidBrowser.Refresh();
        }

        /// <summary>Whether an element added to the model belongs in the browser: an instance of one of its categories not listed yet.</summary>
        public bool Check(Element element)
        {
            return element != null && !(element is ElementType) && IsElementInSelectedCategories(element)
                && !(_allElements ?? new List<ElementInfoCS>()).Any(e => e.Element.Id == element.Id && e.Element.Document == element.Document);
        }

        public bool IsElementInSelectedCategories(Element element)
        {
            return element?.Category != null && SelectedCategories != null && SelectedCategories.Any(c => c.Id == element.Category.Id);
        }

        /// <summary>Takes the elements of rows added to the table into the browser's elements and shows the grid again.</summary>
        public void AddNewDataRowsToGrid(DataTable dataTable)
        {
            if (dataTable == null || dataTable.Rows.Count == 0)
                return;
            if (_allElements == null)
                _allElements = new List<ElementInfoCS>();
            foreach (DataRow row in dataTable.Rows)
                if (row[ElementsToDataTable.ElementColumnName] is ElementInfoCS info && !_allElements.Contains(info))
                    _allElements.Add(info);
            bidBrowser.Refresh();
        }

        /// <summary>Drops the elements of these ids (removed from the model) from the browser: its elements, selection, rows and grid.</summary>
        public void RemoveDataRowsFromGrid(HashSet<long> ids)
        {
            if (ids == null || ids.Count == 0)
                return;
            _allElements?.RemoveAll(e => ids.Contains(e.Id));
            selectedElements?.RemoveWhere(e => ids.Contains(e.Id));
            if (_dataTable != null)
            {
                foreach (DataRow row in _dataTable.Rows.Cast<DataRow>().ToList())
                    if (row.RowState != DataRowState.Deleted && row[ElementsToDataTable.ElementColumnName] is ElementInfoCS info && ids.Contains(info.Id))
                        _dataTable.Rows.Remove(row);
            }
            bidBrowser.Refresh();
        }

        /// <summary>Delete rows (which deletes the rows' elements from the model while RowDeleted has this subscriber): the row's element leaves the browser's elements.</summary>
        private void bidBrowser_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            if (e.Row[ElementsToDataTable.ElementColumnName] is ElementInfoCS info)
                _allElements?.Remove(info);
        }

        /// <summary>Reads the element's row again from the model (every column the element has a parameter for) and shows the grid again.</summary>
        public void UpdateData(Element element)
        {
            if (_dataTable == null || element == null)
                return;
            foreach (DataRow row in _dataTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted || !(row[ElementsToDataTable.ElementColumnName] is ElementInfoCS info)
                    || info.Element.Id != element.Id || info.Element.Document != element.Document)
                    continue;
                foreach (DataColumn column in _dataTable.Columns)
                    if (column.ColumnName != ElementsToDataTable.ElementColumnName && column.ColumnName != ElementsToDataTable.EditableParametersColumnName)
                        ReadRow(row, element, column.ColumnName);
            }
            bidBrowser.Refresh();
        }

        /// <summary>After the tree's selection: the grid's rows of the browser's selected elements are selected.</summary>
        public void bidBrowser_TreeAfterSelect(object sender, EventArgs e)
        {
            HashSet<ElementInfoCS> selected = selectedElements ?? new HashSet<ElementInfoCS>();
            bidBrowser.DataGridView.ClearSelection();
            foreach (DataGridViewRow row in bidBrowser.DataGridView.Rows)
                if (bidBrowser.DataGridView.Columns.Contains(ElementsToDataTable.ElementColumnName)
                    && row.Cells[ElementsToDataTable.ElementColumnName].Value is ElementInfoCS info
                    && selected.Any(s => s.Element.Id == info.Element.Id && s.Element.Document == info.Element.Document))
                    row.Selected = true;
        }

        /// <summary>Puts the element's parameter value into the row's column of that name (the column is added when missing).</summary>
        private void ReadRow(DataRow row, Element element, string parameterName)
        {
            Parameter parameter = element.LookupParameter(parameterName);
            if (parameter == null)
                return;
            ElementsToDataTable convertor = new ElementsToDataTable(false);
            HashSet<string> hidden = new HashSet<string>();
            Dictionary<string, ParameterInfo> all = new Dictionary<string, ParameterInfo>();
            Dictionary<string, ParameterInfo> common = new Dictionary<string, ParameterInfo>();
            DataTable fresh = convertor.BuildTable(new List<ElementInfoCS> { new ElementInfoCS(element, false) }, hidden, ref all, ref common, null);
            if (!fresh.Columns.Contains(parameterName))
                return;
            if (!_dataTable.Columns.Contains(parameterName))
                _dataTable.Columns.Add(parameterName, fresh.Columns[parameterName].DataType);
            DataColumn column = _dataTable.Columns[parameterName];
            bool readOnly = column.ReadOnly;
            column.ReadOnly = false;
            row[parameterName] = fresh.Rows[0][parameterName];
            column.ReadOnly = readOnly;
        }

        private void FillBrowser()
        {
            AddGridCommands();
            ElementsToDataTable convertor = new ElementsToDataTable(false);
            HashSet<string> hidden = hiddenColumns = new HashSet<string>();
            allParameters = new Dictionary<string, ParameterInfo>();
            commonParameters = new Dictionary<string, ParameterInfo>();
            _dataTable = convertor.BuildTable(_allElements, hidden, ref allParameters, ref commonParameters, _allDocuments);
            if (controler is ElementInfoControlerModify2 modify2)
                modify2.AvailableParameters = allParameters.Values.ToList();
            List<string> visible = SelectedParameterNames().Where(n => _dataTable.Columns.Contains(n)).ToList();
            if (visible.Count == 0)
                visible = _dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => !hidden.Contains(n)).ToList();
            visible.AddRange(_addedParameters.Where(n => _dataTable.Columns.Contains(n) && !visible.Contains(n)));
            visible.AddRange(hidden.Where(n => !visible.Contains(n)));
            if (bidBrowser.ElementRelations == null)
            {
                bidBrowser.Init(uiApp, _dataTable, visible, controler, _allElements, _allDocuments);
                return;
            }
            // An interference (relation tables set): its tree finds the rows by UNIQUE_ID; the tree kept is the browser's.
            _dataTable.Columns.Add("UNIQUE_ID", typeof(string));
            foreach (DataRow row in _dataTable.Rows)
                row["UNIQUE_ID"] = (row[ElementsToDataTable.ElementColumnName] as ElementInfoCS)?.Element.UniqueId;
            _dataTable.AcceptChanges();
            bidBrowser.InitIntersection(uiApp, _dataTable, visible, controler, uiApp.ActiveUIDocument.Document, null, bidBrowser.ElementsDictionary,
                bidBrowser.elementSpaceDictionary, bidBrowser.InterferenceRunManagerTable, bidBrowser.treeViewController);
        }

        /// <summary>
        /// Lays the interference out again from bidBrowser.ElementsDictionary: each checked element and those it clashes
        /// with. A new interference starts with the default tree; else the browser's tree (e.g. reversed) is kept.
        /// </summary>
        public void RegenerateTreeInterferenceWithTable(bool startNewInterference)
        {
            if (startNewInterference)
                bidBrowser.treeViewController = null;
            _allElements = bidBrowser.ElementsDictionary.SelectMany(p => new[] { p.Key }.Concat(p.Value ?? new List<Element>()))
                .Distinct().Select(e => new ElementInfoCS(e, false)).ToList();
            FillBrowser();
        }

        /// <summary>Reads the values again and builds the tree anew.</summary>
        public void RegenerateTree(bool updateFilter) => RefreshDataHEAVY(updateFilter, false);

        /// <summary>Reads the columns chosen (settings file) again and shows the elements by them.</summary>
        public void ReloadSelectedParameterAndRefreshBidBrowser() => RefreshConfiguration();

        private List<string> SelectedParameterNames()
        {
            if (string.IsNullOrEmpty(_specifiedParametersFileName))
                return new List<string>();
            List<ParameterInfo> selected = null;
            try
            {
                selected = ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _specifiedParametersFileName) as List<ParameterInfo>;
            }
            catch { }
            return (selected ?? new List<ParameterInfo>()).Where(p => p != null && !string.IsNullOrEmpty(p.Name)).Select(p => p.Name).ToList();
        }
    }
}
