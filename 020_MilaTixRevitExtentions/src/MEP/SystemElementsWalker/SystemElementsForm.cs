using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Utilities;
using System.Windows.Forms;
using MilaTix.ElementUtils;
using MilaTix.ElementExtentions;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Revit.Extentions.MEP.BalancingSystem;

namespace MilaTix.Revit.Extentions.MEP.SystemElementsWalker
{
    public partial class SystemElementsForm : System.Windows.Forms.Form, IF1Help
    {
        /// <summary>
        /// Gives the active document used for unit conversion, element lookups and selection.
        /// </summary>
        private UIApplication uiApp;

        /// <summary>
        /// Master table built once in Init, with one row per collected element; _treeRows points
        /// into it, and the grid only ever shows copies of its rows.
        /// </summary>
        DataTable _dataTable;

        /// <summary>
        /// Holds only the active document; it is handed to BuildTable.
        /// </summary>
        List<Document> allDocuments;

        /// <summary>
        /// Each node gets a new list holding its own element's row; rows of descendants are reached
        /// by walking child nodes in ViewGridRows.
        /// </summary>
        public Dictionary<TreeNode, List<DataRow>> _treeRows;

        /// <summary>
        /// Created empty in Init and passed to BuildTable; any column named here stays hidden in
        /// the grid whatever the user selects.
        /// </summary>
        HashSet<string> hiddenColumns;
        /// <summary>
        /// Both dictionaries are filled by BuildTable through ref and then offered in the parameter
        /// selection dialog.
        /// </summary>
        Dictionary<string, ElementExtentions.ParameterInfo> allParameters;
        Dictionary<string, ElementExtentions.ParameterInfo> commonParameters;
        /// <summary>
        /// Widths the user set, by column name; they are reapplied after each rebind because
        /// rebinding recreates the grid columns.
        /// </summary>
        Dictionary<string, int> columnsWidths = new Dictionary<string, int>();
        /// <summary>
        /// Names and order of the columns shown in the grid; after AddSpecialColumns it always ends
        /// with the two element-info columns.
        /// </summary>
        List<string> selectedParameters;

        // дерево главного трубопровода
        SystemTreeElement _mainPlumbingTreeElement;

        /// <summary>
        /// readOnly decides whether the three editing handlers are hooked; a non-empty text
        /// replaces the window caption.
        /// </summary>
        public SystemElementsForm(UIApplication uiApp, bool readOnly, string text)
        {
            InitializeComponent();

            try
            {
                if (buttonDrawTable != null)
                {

                    // Draw Table stays hidden while its Click handler remains wired.
                    buttonDrawTable.Visible = false;
                }
            }
            catch
            {

            }

            Ac.Mui.Localization.SetControlsText (this);
            // Each context-menu item takes the string fetched with its own item name as key.
            this.menuItemChangeValue.Text = Ac.Mui.Localization.GetString("menuItemChangeValue");
            this.menuItemDeleteRows.Text = Ac.Mui.Localization.GetString("menuItemDeleteRows");
            this.menuItemSelectColumn.Text = Ac.Mui.Localization.GetString("menuItemSelectColumn");
            this.menuItemfilterBySelectedData.Text = Ac.Mui.Localization.GetString("menuItemfilterBySelectedData");
            this.menuItemdistinctValuesInColumn.Text = Ac.Mui.Localization.GetString("menuItemdistinctValuesInColumn");
            this.menuItemRemoveAllFilters.Text = Ac.Mui.Localization.GetString("menuItemRemoveAllFilters");
            this.menuItemCopyToClipboard.Text = Ac.Mui.Localization.GetString("menuItemCopyToClipboard");

            // Null or empty text keeps the caption set in InitializeComponent.
            if (!string.IsNullOrEmpty(text))
            {
                this.Text = text;
            }
            this.uiApp = uiApp;
            allDocuments = new List<Document>();
            allDocuments.Add(uiApp.ActiveUIDocument.Document);
            // In read-only mode the grid refuses all edits and no handler that writes to the model
            // is attached.
            if (readOnly)
            {
                dataGridView.ReadOnly = true;
            }
            else
            {
                // CellFormatting greys out and locks cells the row may not change, CellBeginEdit
                // cancels edits of such cells, and CellValueChanged writes accepted values to the
                // model.
                dataGridView.CellValueChanged += DataGridView_CellValueChanged;
                dataGridView.CellFormatting += DataGridView_CellFormatting;
                dataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
            }
        }

        #region Редактирование
        /// <summary>
        /// Writes a changed cell to the element's Revit parameter, converting the value by storage
        /// type; the parameter is found by the column name, so a column with no matching parameter
        /// changes nothing.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow dgrow = dataGridView.Rows[e.RowIndex];
            // Every bound row carries its ElementInfoCS in this special column, which
            // AddSpecialColumns keeps in every table the grid shows.
            ElementInfoCS elementInfo = (ElementInfoCS)dgrow.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (elementInfo.ReadOnly)
            {
                return;
            }
            Element element = elementInfo.Element;
            string parameterName = dataGridView.Columns[e.ColumnIndex].Name;
            Parameter parameter = element.GetParameter(parameterName);
            if (parameter is object)
            {
                switch (parameter.StorageType)
                {
                    // A cleared numeric cell arrives as DBNull and is skipped; otherwise the grid
                    // value, in display units, goes through Parameter_DUT_ToApi before Set, since
                    // Revit stores doubles in internal units.
                    case StorageType.Double:
                        if (dgrow.Cells[e.ColumnIndex].Value == DBNull.Value)
                            return;
                        double valueDouble = ((double)dgrow.Cells[e.ColumnIndex].Value).Parameter_DUT_ToApi(parameter);
                        parameter.Set(valueDouble);
                        break;
                    case StorageType.Integer:
                        // Yes/No parameters are stored as integers, so the grid's bool becomes 1
                        // or 0.
                        if (parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                        {
                            parameter.Set((bool)dgrow.Cells[e.ColumnIndex].Value ? 1 : 0);
                        }
                        else
                        {
                            if (dgrow.Cells[e.ColumnIndex].Value == DBNull.Value)
                                return;
                            parameter.Set((int)dgrow.Cells[e.ColumnIndex].Value);
                        }
                        break;
                    case StorageType.String:
                        parameter.Set((string)dgrow.Cells[e.ColumnIndex].Value);
                        break;
                    default:
                        break;
                }
                // The grid shows a copy of the element's row, so the value also goes to the row the tree shows again.
                DataRow elementRow = GetDataRowByElementId(elementInfo.Id);
                // If the master table holds no row for the element, only the model is updated.
                if (elementRow != null)
                    elementRow[parameterName] = dgrow.Cells[e.ColumnIndex].Value;
            }
        }

        /// <summary>
        /// Cancels the edit when the column name is missing from the row's set of changeable
        /// parameter names, or when the element is read-only. For example, with the set {"Mark"} an
        /// edit of "Mark" goes ahead while an edit of any other column is cancelled.
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;

            HashSet<string> modifyElementParameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            ElementInfoCS elementInfo = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;

            if (!modifyElementParameters.Contains(dataGridView.Columns[e.ColumnIndex].Name) || elementInfo.ReadOnly)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Uses the same test as CellBeginEdit to grey out a cell and mark it read-only; columns
        /// already read-only keep their normal colour. Cells marked here also make cmGrid_Opening
        /// disable Change Value.
        /// </summary>
        private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;

            HashSet<string> modifyElementParameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            ElementInfoCS elementInfo = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;

            if (!modifyElementParameters.Contains(dataGridView.Columns[e.ColumnIndex].Name) || elementInfo.ReadOnly)
            {
                if (!dataGridView.Columns[e.ColumnIndex].ReadOnly)
                {
                    e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                    dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                }
            }
        }
        #endregion Редактирование

        /// <summary>
        /// A null tree does nothing. Steps run in a fixed order: choose columns, build the master
        /// table, then build the tree, which needs the table to find rows, then fill the fixture
        /// dictionary, select the root and hook the grid handlers.
        /// </summary>
        public void Init(SystemTreeElement te)
        {
            if (te != null)
            {
                // параметры
                List<ElementExtentions.ParameterInfo> selectedParametersEI = LoadSelectedParameters();
                // A saved column list exists, so only its names are used.
                if (selectedParametersEI != null)
                {
                    selectedParameters = new List<string>(selectedParametersEI.Select(x => x.Name));
                }
                else
                {
                    //настраиваем столбики таблицы при первом запуске плагина
                    selectedParametersEI = DefaultColumnsInitialization(selectedParametersEI);

                    // First run, or the file could not be read: a list holding only Mark is saved,
                    // so the next load finds it.
                    SaveSelectedParameters(selectedParametersEI);
                    selectedParameters = new List<string>(selectedParametersEI.Select(x => x.Name));
                }
                // Added before BuildTable, so the temporary tables always keep the element-info
                // columns the handlers read.
                AddSpecialColumns();

                // Таблица

                MilaTix.Revit.Extentions.Common.Controls.ElementsToDataTable etdt = new MilaTix.Revit.Extentions.Common.Controls.ElementsToDataTable(false);

                allParameters = new Dictionary<string, ElementExtentions.ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                // Copied from the dictionary just created empty, so it starts empty as well;
                // BuildTable fills both through ref.
                commonParameters = new Dictionary<string, ElementExtentions.ParameterInfo>(allParameters);

                List<ElementInfoCS> elements = new List<ElementInfoCS>();
                // Gathers the tree in pre-order, skipping nodes whose Element is null.
                CollectElements(elements, te);

                _dataTable = etdt.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments);

                // Values for the node labels are converted to the document's pressure units and
                // rounded to three decimals, so 1.23456 shows as 1.235.
                double pd = Math.Round(te.PressureDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                double lpd = Math.Round(te.TotalLineDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

                TreeNode rootNode = null;
                // Reset on each Init, so a second Init does not keep pipes from an earlier tree.
                pipeFixtureInformationDictionary = new Dictionary<long, PipeFixtureInformation>();


                // дерево трубопровода
                _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                // A root with an element gets a label and its own row; a root without one gets the
                // fixed caption and no rows, so the grid shows only its descendants.
                if (te.Element != null)
                {
                    DataRow dataRow = this.GetDataRowByElementId(te.Element.Id.IntOrLong());
                    if (dataRow != null)
                    {
                        // SK is counted here only when no earlier pass has set it, for example
                        // CalculateFixtureElements.
                        if (te.PipeFixtureInformation == null)
                        {
                            PipeFixtureInformation pipeFixtureInformation = new PipeFixtureInformation();
                            pipeFixtureInformation = CalculateTreeFixtures(te, pipeFixtureInformation);
                            te.PipeFixtureInformation = pipeFixtureInformation;
                        }

                        // Only pipes (OST_PipeCurves) are stored, keyed by element id; the first
                        // entry for an id wins.
                        if (!this.pipeFixtureInformationDictionary.ContainsKey(te.Element.Id.IntOrLong()))
                        {
                            if (te.Element.Category != null)
                            {
                                if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                                {
                                    this.pipeFixtureInformationDictionary.Add(te.Element.Id.IntOrLong(), te.PipeFixtureInformation);
                                }
                            }
                        }

                        // The label reads "Category: PD=x;  LPD=y; NPF=SK". A design point also
                        // gets the localized prefix and red text, and its design parameter is set
                        // to 1 on the element.
                        if (!te.DesignPoint)
                        {
                            rootNode = treeViewIn.Nodes.Add(te.Element.Category.Name + ": PD=" + pd.ToString() + ";  LPD=" + lpd.ToString() + "; NPF=" + te.PipeFixtureInformation.SK.ToString());
                        }
                        else
                        {
                            rootNode = treeViewIn.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDesingPoint") + " - " + te.Element.Category.Name + ": PD=" + pd.ToString() + ";  LPD=" + lpd.ToString() + "; NPF=" + te.PipeFixtureInformation.SK.ToString());
                            rootNode.ForeColor = System.Drawing.Color.Red;
                            SystemGlobalParameters.SetDesignParameterForElement(te.Element, 1);
                        }
                        // A node made just above is never already a key, so each list receives one
                        // row.
                        if (!_treeRows.ContainsKey(rootNode))
                        {
                            _treeRows.Add(rootNode, new List<DataRow>());
                        }
                        _treeRows[rootNode].Add(dataRow);
                    }
                }
                else
                {
                    rootNode = treeViewIn.Nodes.Add(SystemGlobalParameters.treeParentNodeName);
                }
                // The Tag lets node handlers get back to the SystemTreeElement.
                rootNode.Tag = te;
                BuildTree(rootNode, te);

                this._mainPlumbingTreeElement = te;
                // Registers the descendant pipes; the root pipe was handled above.
                this.FillPipeFixtureInformationDictionary(te);


                treeViewIn.SelectedNode = rootNode;

                // Hooked only after the tree and table exist, because the handler reads the
                // ElementInfoCS column of bound rows.
                dataGridView.SelectionChanged += dataGridView_SelectionChanged;
                // Removing before adding keeps a single subscription if Init runs more than once.
                dataGridView.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
                dataGridView.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
            }
        }

        /// <summary>
        /// Adds one node per child in depth-first order, with the same label, design-point
        /// colouring and lazy SK counting as the root. A child with no row in the master table is
        /// skipped together with its whole subtree. Every child must carry an Element, since its Id
        /// is read without a check.
        /// </summary>
        private void BuildTree(TreeNode rootNode, SystemTreeElement e)
        {
            foreach (SystemTreeElement se in e.Childs)
            {
                DataRow dataRow = this.GetDataRowByElementId(se.Element.Id.IntOrLong());
                if (dataRow != null)
                {
                    double pd = Math.Round(se.PressureDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                    double lpd = Math.Round(se.TotalLineDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

                    // сделал так - если для элемента ранее не вычислялась информация - она будет вычислена
                    if (se.PipeFixtureInformation == null)
                    {
                        PipeFixtureInformation pipeFixtureInformation = new PipeFixtureInformation();
                        pipeFixtureInformation = CalculateTreeFixtures(se, pipeFixtureInformation);
                        se.PipeFixtureInformation = pipeFixtureInformation;
                    }

                    TreeNode node = null;
                    if (!se.DesignPoint)
                    {
                        node = rootNode.Nodes.Add(se.Element.Category.Name + ": PD=" + pd.ToString() + ";  LPD=" + lpd.ToString() + "; NPF=" + se.PipeFixtureInformation.SK.ToString());
                    }
                    else
                    {
                        node = rootNode.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDesingPoint") + " - " + se.Element.Category.Name + ": PD=" + pd.ToString() + ";  LPD=" + lpd.ToString() + "; NPF=" + se.PipeFixtureInformation.SK.ToString());
                        node.ForeColor = System.Drawing.Color.Red;
                        SystemGlobalParameters.SetDesignParameterForElement(se.Element, 1);
                    }

                    node.Tag = se;
                    if (!_treeRows.ContainsKey(node))
                    {
                        _treeRows.Add(node, new List<DataRow>());
                    }
                    _treeRows[node].Add(dataRow);

                    BuildTree(node, se);
                }
            }
        }

        /// <summary>
        /// Recounts SK for every descendant and resets the design parameter to 0 on every pipe
        /// fitting it meets. For a child connected directly to the pipe, SK becomes the parent's SK
        /// minus the SK of directly connected siblings with a lower orderNumber. Example: parent SK
        /// 10, direct siblings ordered 1, 2, 3 with their own counts 3, 4, 3 give 10, 10-3=7 and
        /// 10-(3+4)=3.
        /// </summary>
        public void CalculateFixtureElements(SystemTreeElement e)
        {
            // Any failure while resetting e's own design parameter is ignored, so the recount
            // still runs.
            try
            {
                if(e.Element is object &&
                e.Element.Category != null &&
                e.Element.Category.Id is object &&
                                e.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                {
                    SystemGlobalParameters.SetDesignParameterForElement(e.Element,0);
                }
            }
            catch
            {
            }
            

            foreach (SystemTreeElement elem in e.Childs)
            {
                PipeFixtureInformation pipeFixtureTotal = new PipeFixtureInformation();

                pipeFixtureTotal = CalculateTreeFixtures(elem, pipeFixtureTotal);

                //если оповещатели на одном коннекторе
                if (elem.directConnectionToPipe)
                {
                    // Reads e.PipeFixtureInformation, so the parent must already have been
                    // counted, by Init or an earlier pass.
                    if (elem.Parent != null)
                    {
                        int childConnectedNPF = 0;
                        foreach (SystemTreeElement elemSibling in e.Childs)
                        {
                            if (elemSibling != null)
                            {
                                if (elemSibling.directConnectionToPipe)
                                {
                                    //если номер сиблинга меньше номера текущего элемента
                                    if (elemSibling.orderNumber < elem.orderNumber)
                                    {
                                        PipeFixtureInformation pipeFixtureSibling = new PipeFixtureInformation();
                                        // Siblings are recounted from scratch here, so their raw
                                        // counts are subtracted, not the adjusted ones.
                                        pipeFixtureSibling = CalculateTreeFixtures(elemSibling, pipeFixtureSibling);
                                        childConnectedNPF += pipeFixtureSibling.SK;
                                    }
                                }
                            }
                        }
                        pipeFixtureTotal.SK = e.PipeFixtureInformation.SK - childConnectedNPF;
                    }
                }

                elem.PipeFixtureInformation = pipeFixtureTotal;
                if (elem.Element is object &&
                elem.Element.Category != null &&
                elem.Element.Category.Id is object &&
                                elem.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                {
                    SystemGlobalParameters.SetDesignParameterForElement(elem.Element, 0);
                }
                // Recursion comes after the child's SK is stored, so the child's own children can
                // subtract from it.
                CalculateFixtureElements(elem);
            }
        }

        /// <summary>
        /// Visits every descendant and, below each pipe fitting whose SK is greater than
        /// FireRatingMaxValue, lets CheckLeaves mark design points. The walk goes on into those
        /// fittings as well, so nested fittings are checked again; setPointElements keeps an
        /// element from being added twice. Marked elements come back in setElements, which is
        /// created if null.
        /// </summary>
        public void SetDesignPoints(SystemTreeElement e, ref List<Element> setElements, ref bool showDesignPointParameterMissing)
        {
            if (setElements == null)
            {
                setElements = new List<Element>();
            }
            foreach (SystemTreeElement elem in e.Childs)
            {
                if (elem.Element is object &&
                    elem.Element.Category != null &&
                    elem.Element.Category.Id is object &&
                    elem.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting &&
                    elem.PipeFixtureInformation.SK > SystemElementsWalkerManager.FireRatingMaxValue)
                {
                    // Elements marked here are added to setElements, and the missing-parameter
                    // flag may be cleared.
                    CheckLeaves(elem, ref setElements, ref showDesignPointParameterMissing);

                }
                SetDesignPoints(elem, ref setElements, ref showDesignPointParameterMissing);
            }
        }

        // может не быть выбранных - то есть все конечные = выбранные
        private void CheckLeaves(SystemTreeElement e, ref List<Element> setElements, ref bool showDesignPointParameterMissing)
        {
            // Looks among the children whose SK is at least the limit. A pipe fitting is marked
            // when its SK equals the limit or none of its own children reach the limit; marking
            // ends the scan of e's children. Otherwise the search continues inside that child.
            // Example, limit 5: a fitting with SK 8 and children with SK 3 and 5 is not marked,
            // and the search moves into it.
            foreach (SystemTreeElement elem in e.Childs)
            {
                if (elem.PipeFixtureInformation.SK >= SystemElementsWalkerManager.FireRatingMaxValue)
                {
                    if (elem.Element is object &&
                    elem.Element.Category != null &&
                    elem.Element.Category.Id is object &&
                    elem.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                    {

                        bool pointFits = true;
                        foreach (SystemTreeElement elemChild in elem.Childs)
                        {
                            if (elemChild.PipeFixtureInformation.SK >= SystemElementsWalkerManager.FireRatingMaxValue)
                            {
                                pointFits = false;
                            }
                        }
                        // предусловие для "конечного" служебного == элемент с количеством оповещателей <= заданному или наличие дочерних <= заданному
                        if (elem.PipeFixtureInformation.SK <= SystemElementsWalkerManager.FireRatingMaxValue || pointFits)
                        {
                            elem.DesignPoint = true;
                            if (elem.Element is null)
                            {
                                break;
                            }
                            // The parameter check runs once per pass: if the parameter exists the
                            // flag is cleared quietly; if not, the message is shown once.
                            if (showDesignPointParameterMissing)
                            {
                                try
                                {
                                    if (elem.Element.GetParameter(SystemGlobalParameters.DesignPoint_ParameterName) is object)
                                    {
                                        showDesignPointParameterMissing = false;
                                    }
                                    else
                                    {

                                        // The progress window is hidden while the message box is
                                        // up and shown again afterwards.
                                        if (ProgressBar.Progress.IsShown)
                                        {
                                            ProgressBar.Progress.Hide();
                                        }
                                        try
                                        {
                                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoDesignPoint"), SystemGlobalParameters.DesignPoint_ParameterName, uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_PipeFitting].Name), MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                        catch
                                        {
                                            // If the category name cannot be read from the
                                            // document, a fixed English name is used.
                                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoDesignPoint"), SystemGlobalParameters.DesignPoint_ParameterName, "Pipe Fittings"), MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                        showDesignPointParameterMissing = false;
                                        if (!ProgressBar.Progress.IsShown)
                                        {
                                            ProgressBar.Progress.Show(false, false);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // Writes 1 to the element's design parameter, then records the element
                            // in both lists only the first time.
                            SystemGlobalParameters.SetDesignParameterForElement(elem.Element, 1);
                            if (!setPointElements.Contains(elem.Element.Id))
                            {
                                setPointElements.Add(elem.Element.Id);
                                setElements.Add(elem.Element);
                            }
                            break;
                        }
                    }
                    CheckLeaves(elem, ref setElements, ref showDesignPointParameterMissing);

                }
            }
        }

        /// <summary>
        /// Rebuilds the grid for the chosen node: an empty table with the master's column names,
        /// types and ReadOnly flags receives copies of the subtree's rows, is trimmed to the chosen
        /// columns and is bound. Other handlers call it directly to rebuild the unfiltered view.
        /// </summary>
        private void treeViewIn_AfterSelect(object sender, TreeViewEventArgs e)
        {
            DataTable dt = new DataTable();
            foreach (DataColumn col in _dataTable.Columns)
            {
                if (!dt.Columns.Contains(col.ColumnName))
                {
                    dt.Columns.Add(col.ColumnName, _dataTable.Columns[col.ColumnName].DataType);
                    dt.Columns[col.ColumnName].ReadOnly = _dataTable.Columns[col.ColumnName].ReadOnly;
                }
            }
            ViewGridRows(dt, e.Node);
            ShowTmpTable(GetTmpTable(dt, true));
        }

        /// <summary>
        /// Copies in pre-order, so the node's own row comes before its children's rows. Deleted or
        /// detached rows are skipped, and values are copied column by column.
        /// </summary>
        private void ViewGridRows(DataTable t, TreeNode node)
        {
            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow r in _treeRows[node])
                {
                    if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                    {
                        DataRow nr = t.NewRow();
                        foreach (DataColumn col in _dataTable.Columns)
                        {
                            nr[col.ColumnName] = r[col.ColumnName];
                        }
                        t.Rows.Add(nr);
                    }
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                ViewGridRows(t, child);
            }
        }


        /// <summary>
        /// Получить запись по id элемента (в ZALTEZAElementHid)
        /// </summary>
        /// <param name="elementId">Id элемента</param>
        /// <returns>Запись или null, если не найдена</returns>
        public DataRow GetDataRowByElementId(long elementId)
        {
            // Scans DefaultView row by row, so a lookup costs one pass over the table, and a row
            // hidden by a filter on that view would not be found. Rows whose cell cannot be read
            // are skipped.
            DataRow foundRow = null;
            foreach (DataRowView rowView in _dataTable.DefaultView)
            {
                DataRow row = rowView.Row;
                try
                {
                    // Reads the column by its literal name and matches on ElementInfoCS.Id.
                    if (row["ZALTEZAElementHid"] is ElementInfoCS eInfo && eInfo.Id == elementId)
                    {
                        foundRow = row;
                        return row;
                    }
                }
                catch (Exception ex)
                {
                    continue;
                }
            }
            return foundRow;
        }

        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Stores the latest width under the column's name; ShowTmpTable unhooks this handler
            // while it rebinds.
            columnsWidths[e.Column.Name] = e.Column.Width;
        }

        /// <summary>
        /// The incoming argument is ignored; the result always holds just the Mark parameter.
        /// </summary>
        private List<MilaTix.ElementExtentions.ParameterInfo> DefaultColumnsInitialization(List<MilaTix.ElementExtentions.ParameterInfo> selectedParametersEI)
        {
            //настройка столбиков таблицы при первом запуске плагина
            selectedParametersEI = new List<MilaTix.ElementExtentions.ParameterInfo>();
            selectedParametersEI.Add(MilaTix.ElementExtentions.ParameterInfo.GetMarkParameterInfo());
            return selectedParametersEI;
        }

        /// <summary>
        /// Replaces the document selection with the elements of every row that has a selected cell,
        /// so an empty grid selection clears the selection in the model. Rows without an
        /// ElementInfoCS are skipped, errors are ignored, and the active view is refreshed in every
        /// case.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            IEnumerable<DataGridViewRow> selectedRows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
            UIDocument uiDoc = this.uiApp.ActiveUIDocument;
            MilaTix.ElementUtils.SelectionUtils.ClearSelection(uiDoc);
            try
            {
                List<Element> elements = new List<Element>();
                foreach (DataGridViewRow dgRow in selectedRows)
                {
                    ElementInfoCS elementInfo = (ElementInfoCS)dgRow.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                    if (elementInfo is object && elementInfo.Element is object)
                    {
                        elements.Add(elementInfo.Element);
                    }
                }

                if (!CollectionUtils.IsNullOrEmptyIList(elements))
                {
                    MilaTix.ElementUtils.SelectionUtils.SelectElementsInDocument(uiDoc, elements, false);
                }
            }
            catch (Exception ec)
            {

            }
            uiDoc.RefreshActiveView();
        }

        #region Вычисление параметра - количество оповещателей
        /// <summary>
        /// Поиск оповещателей
        /// </summary>
        /// <param name="element"></param>
        /// <param name="pipeFixtureInformation"></param>
        /// <returns></returns>
        public PipeFixtureInformation CalculateTreeFixtures(SystemTreeElement element, PipeFixtureInformation pipeFixtureInformation)
        {
            // Counts plumbing fixtures and sprinklers among all descendants of element, not the
            // element itself, adding to the accumulator passed in and returning it. SK goes up on
            // every visit while the id list holds each id once. Example: a pipe with a tee and two
            // sprinklers below gives SK 2 and two ids. Every descendant must carry an Element.
            foreach (SystemTreeElement elem in element.Childs)
            {
                if (elem.Element.Category is object)
                {
                    if (elem.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PlumbingFixtures
                    || elem.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Sprinklers)
                    {
                        pipeFixtureInformation.SK += 1;
                        if (!pipeFixtureInformation.FixturIdList.Contains(elem.Element.Id.IntOrLong()))
                        {
                            pipeFixtureInformation.FixturIdList.Add(elem.Element.Id.IntOrLong());
                        }
                    }
                }
                pipeFixtureInformation = CalculateTreeFixtures(elem, pipeFixtureInformation);

            }
            return pipeFixtureInformation;
        }

        /// <summary>
        /// Adds the fixture information of each descendant pipe, keyed by id; ids already present
        /// keep their first entry.
        /// </summary>
        private void FillPipeFixtureInformationDictionary(SystemTreeElement element)
        {
            foreach (SystemTreeElement elem in element.Childs)
            {
                if (!this.pipeFixtureInformationDictionary.ContainsKey(elem.Element.Id.IntOrLong()))
                {
                    if (elem.Element.Category != null)
                    {
                        if (elem.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                        {
                            this.pipeFixtureInformationDictionary.Add(elem.Element.Id.IntOrLong(), elem.PipeFixtureInformation);
                        }
                    }
                }
                FillPipeFixtureInformationDictionary(elem);
            }
        }
        #endregion

        /// <summary>
        /// For each selected pipe row, finds the largest "qpt" type value among the fixtures
        /// counted for that pipe and writes a computed value to the pipe's "qvz". It uses "qhmax"
        /// and "U" from the pipe's system, and the count of plumbing fixtures in that system
        /// replaces SK as the divisor when system elements are available.
        /// </summary>
        private void menuItemCalculateQvz_Click(object sender, EventArgs e)
        {
            MEPSystem mepsystem = null;
            IEnumerable<DataGridViewRow> selectedRows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
            UIDocument uiDoc = this.uiApp.ActiveUIDocument;
            foreach (DataGridViewRow dgRow in selectedRows)
            {
                ElementInfoCS elem = (ElementInfoCS)dgRow.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                if (elem is object && elem.Element is object && elem.Element.Category is object && elem.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                {
                    try
                    {
                        MEPCurve mepcurve = elem.Element as MEPCurve;
                        if (mepcurve is object)
                        {
                            // Keeps the last system seen and switches only when a pipe belongs to
                            // a system with another id.
                            if (mepsystem == null || (mepsystem != null && mepsystem.Id.IntOrLong() != mepcurve.MEPSystem.Id.IntOrLong()))
                            {
                                mepsystem = mepcurve.MEPSystem;
                            }
                            // An id that is not in the dictionary yields the default pair, whose
                            // Value is null, so that pipe is skipped.
                            KeyValuePair<long, PipeFixtureInformation> pfi = this.pipeFixtureInformationDictionary.Where(trE => trE.Key == elem.Element.Id.IntOrLong()).SingleOrDefault();
                            if (pfi.Value != null)
                            {
                                PipeFixtureInformation pipeFixtureInformation = pfi.Value;
                                if (pipeFixtureInformation.FixturIdList != null && pipeFixtureInformation.FixturIdList.Count > 0)
                                {
                                    double maxQpr = double.MinValue;
                                    FamilyInstance famInstMax = null;
                                    Parameter parMax = null;
                                    Parameter parQvr = mepsystem.GetParameter("qhmax");
                                    Parameter parU = mepsystem.GetParameter("U");
                                    for (int i = 0; i < pipeFixtureInformation.FixturIdList.Count; i++)
                                    {
                                        FamilyInstance famInst = CollectorUtils.GetElement(uiDoc.Document, pipeFixtureInformation.FixturIdList[i]) as FamilyInstance;
                                        if (famInst is object && famInst.Symbol is object)
                                        {
                                            Parameter pQpr = famInst.Symbol.GetParameter("qpt");
                                            if (pQpr is object)
                                            {
                                                double qpr = pQpr.AsDouble();
                                                if (qpr > maxQpr)
                                                {
                                                    famInstMax = famInst;
                                                    parMax = pQpr;
                                                    maxQpr = qpr;
                                                }
                                            }
                                        }
                                    }
                                    if (famInstMax is object && parMax is object && parQvr is object && parU is object)
                                    {
                                        int U = parU.AsInteger();
                                        int npr = pipeFixtureInformation.SK;
                                        if (mepcurve.MEPSystem is object && mepcurve.MEPSystem.Elements is object)
                                        {
                                            npr = 0;
                                            foreach (Element systemElement in mepcurve.MEPSystem.Elements)
                                            {
                                                if (systemElement.Category is object && systemElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PlumbingFixtures)
                                                {
                                                    npr++;
                                                }
                                            }
                                        }
                                        // Example: qhmax 4, U 10, maxQpr 0.2 and npr 200 give
                                        // Qstot 40/40 = 1; with SK 1, P is 1.
                                        double Qstot = parQvr.AsDouble() * U / (maxQpr * npr);
                                        double coef = 0;
                                        double P = pipeFixtureInformation.SK * Qstot;
                                        // For P = 1, x is 0.985 and coef is about 0.2 + 0.777 *
                                        // 0.990, roughly 0.969, so qvr = 5 * 0.2 * 0.969, about
                                        // 0.969. P below 0.015 gives coef 0.2; P above 10 leaves
                                        // coef 0, and nothing is written.
                                        if (P >= 0.015 && P <= 10)
                                        {
                                            double x = P - 0.015;
                                            coef = 0.2 + 0.777 * Math.Pow(x, 0.686);
                                        }
                                        else if (P < 0.015)
                                        {
                                            coef = 0.2;
                                        }
                                        double qvr = 5 * maxQpr * coef;
                                        // calculate qvr - расчетный расход
                                        Parameter qvzParameter = elem.Element.GetParameter("qvz");
                                        try
                                        {
                                            if (coef > 0)
                                            {
                                                qvzParameter.Set(qvr);
                                            }
                                        }
                                        catch (Exception ec)
                                        {
                                            // параметр только для чтения
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ec)
                    {
                        // An error on one pipe is shown in a message box, and the loop goes on
                        // with the next row.
                        MessageBox.Show(ec.Message, MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }


        #region Фильтр
        /// <summary>
        /// Binds a new table with ColumnWidthChanged unhooked, so the widths of newly generated
        /// columns and the restored widths are not recorded as user changes. Clearing DataSource
        /// first makes the grid regenerate its columns, and DataSourceChanged then applies
        /// visibility. Saved widths apply only to columns present.
        /// </summary>
        private void ShowTmpTable(DataTable dt)
        {
            dataGridView.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
            dataGridView.DataSource = null;
            dataGridView.DataSource = dt;

            foreach (string name in columnsWidths.Keys)
            {
                if (dataGridView.Columns.Contains(name))
                {
                    dataGridView.Columns[name].Width = columnsWidths[name];
                }
            }
            dataGridView.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
        }


        /// <summary>
        /// Создает пустую таблицу с параметрами из selectedParameters
        /// </summary>
        /// <param name="table"></param>
        /// <param name="withData"></param>
        /// <returns></returns>
        private DataTable GetTmpTable(DataTable table, bool withData)
        {
            // Columns follow the order of selectedParameters and keep their data types but not
            // their ReadOnly flags, so locking comes from the cell handlers. Names missing from
            // table are left out.
            DataTable tmpTable = new DataTable();

            foreach (string col in selectedParameters)
            {
                if (table.Columns.Contains(col))
                {
                    tmpTable.Columns.Add(col, table.Columns[col].DataType);
                }
            }
            if (withData)
            {
                foreach (DataRow r in table.Rows)
                {
                    DataRow tmpRow = tmpTable.NewRow();
                    foreach (DataColumn col in tmpTable.Columns)
                    {
                        tmpRow[col] = r[col.ColumnName];
                    }
                    tmpTable.Rows.Add(tmpRow);
                }

            }
            return tmpTable;
        }

        /// <summary>
        /// Appends the two element-info columns when absent, so every table shown keeps the values
        /// the edit, selection and parameter-change code reads.
        /// </summary>
        private void AddSpecialColumns()
        {
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
            {
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHid_ParameterName);
            }
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName))
            {
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName);
            }
        }

        /// <summary>
        /// Собирает все элементы в список
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="e"></param>
        private void CollectElements(List<ElementInfoCS> elements, SystemTreeElement e)
        {
            // A tree node without an element adds nothing but its children are still visited.
            if (e.Element is object)
            {
                elements.Add(new ElementInfoCS(e.Element, true));
            }
            foreach (SystemTreeElement elem in e.Childs)
            {
                CollectElements(elements, elem);
            }
        }

        private void dataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewColumn col in ((DataGridView)sender).Columns)
            {
                // A column shows only when it is chosen and not listed in hiddenColumns.
                col.Visible = !hiddenColumns.Contains(col.Name) && selectedParameters.Contains(col.Name);
            }
        }

        /// <summary>
        /// Возвращает выбранные пользователем параметры или null, если пользователь еще не выбирал параметры
        /// </summary>
        /// <returns></returns>
        private List<MilaTix.ElementExtentions.ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                // Any failure, such as a missing or unreadable file, gives null, which Init treats
                // as a first run.
                return (List<MilaTix.ElementExtentions.ParameterInfo>)MilaTix.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<MilaTix.ElementExtentions.ParameterInfo>), SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch
            {
                return null;
            }
        }

        private void SaveSelectedParameters(List<ElementExtentions.ParameterInfo> selectedParameters)
        {
            try
            {
                // A save error is shown to the user and not rethrown.
                MilaTix.Utilities.AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        private void btSelectParameters_Click(object sender, EventArgs e)
        {
            // The dialog starts from the saved choice, not from the current column list.
            MilaTix.Revit.Extentions.Common.Controls.SelectElementsForm f = new MilaTix.Revit.Extentions.Common.Controls.SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                SaveSelectedParameters(f.SelectedParameters);
                selectedParameters = new List<string>(f.SelectedParameters.Select(x => x.Name));
                AddSpecialColumns();

                if (treeViewIn.SelectedNode is object)
                {
                    // Records the elements currently bound, after any filters, so the same subset
                    // can be shown again once the columns are rebuilt.
                    HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = new HashSet<ElementInfoCS>();
                    foreach (DataGridViewRow dgr in this.dataGridView.Rows)
                    {
                        if (this.dataGridView.Columns.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
                        {
                            ElementInfoCS elementInfo = (ElementInfoCS)dgr.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                            selectedElementsFromCurrentGridView.Add(elementInfo);
                        }
                    }
                    // The full view of the selected node is rebuilt first, then filtered back to
                    // the remembered elements.
                    treeViewIn_AfterSelect(treeViewIn, new TreeViewEventArgs(treeViewIn.SelectedNode));
                    FilterRows((x) => selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)x)[SystemGlobalParameters.ZALTEZAElementHid_ParameterName]));
                    // если есть элементы, выбранные в текущем dataGridView - выбираю. 
                }
            }
            // Disposed in every case, whether or not the user confirmed.
            f.Dispose();
        }

        /// <summary>
        /// Keeps the bound rows for which the predicate returns true and rebinds them in a new
        /// table; a null predicate leaves the grid empty.
        /// </summary>
        private void FilterRows(ShowRow<object> showRow)
        {
            DataTable tmpTable = GetTmpTable((DataTable)dataGridView.DataSource, false);
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                DataRow r = ((DataRowView)row.DataBoundItem).Row;
                if (showRow != null && showRow(r))
                {
                    DataRow tmpRow = tmpTable.NewRow();
                    foreach (DataColumn col in tmpTable.Columns)
                    {
                        tmpRow[col.ColumnName] = r[col.ColumnName];
                    }
                    tmpTable.Rows.Add(tmpRow);
                }
            }
            ShowTmpTable(tmpTable);
        }


        private void btOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close gives the caller OK.
            DialogResult = DialogResult.OK;
            Close();
        }


        private void btExcel_Click(object sender, EventArgs e)
        {
            // Exports the grid as it stands, with the current filter and columns.
            Export.Excel.ExportToExcel(this.dataGridView);
        }


        private void btDrawTable_Click(object sender, EventArgs e)
        {

            var form = this.FindForm();
            // Turned off so the grid has no placeholder new row when it is handed to the table
            // form.
            this.dataGridView.AllowUserToAddRows = false;
            DrawDataTable.TableDataFormatForm tableDataFormatForm = new Revit.Extentions.DrawDataTable.TableDataFormatForm(dataGridView, uiApp, null);
            tableDataFormatForm.ShowDialog();
        }

        #region Обработка контекстного меню
        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The clipboard is cleared first, so with nothing selected it ends up empty.
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        private void selectColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the first visible column among the selected cells; its cells are added to the
            // selection already there.
            DataGridViewColumn col = (dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct().FirstOrDefault());
            if (col is object)
            {
                // Unhooked so that selecting each cell does not rewrite the document selection
                // once per row.
                dataGridView.SelectionChanged -= dataGridView_SelectionChanged;
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[col.Index].Selected = true;
                }
                dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            }
        }

        private void changeValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                // The input dialog is seeded with the first selected cell.
                MilaTix.Revit.Extentions.Common.Controls.FormGetValue fGetValue = new MilaTix.Revit.Extentions.Common.Controls.FormGetValue(Ac.Mui.Localization.GetString("globalCaptionChangeValue"), dataGridView.SelectedCells[0]);
                fGetValue.ShowDialog();
                if (fGetValue.DialogResult == DialogResult.OK)
                {
                    string sortedColumn;
                    List<Tuple<DataRow, string>> sortColumns;
                    // The sort state is captured before the writes and handed back afterwards.
                    MilaTix.Revit.Extentions.Common.Controls.BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out sortedColumn, out sortColumns);
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        // Read-only cells are left unchanged; each write to an editable cell fires
                        // CellValueChanged, which updates the model when the form is editable.
                        if (!cell.ReadOnly)
                        {
                            cell.Value = fGetValue.ReturnValue;
                        }
                    }
                    MilaTix.Revit.Extentions.Common.Controls.BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, sortedColumn, sortColumns);
                    buttonExcel.Focus();
                }
            }
        }

        private void filterBySelectedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                cells.Add(cell);
            }
            FilterByCells(cells);
        }

        /// <summary>
        /// Keeps a row when, for every column that has chosen cells, its value equals one of the
        /// values chosen in that column. Example: chosen Mark=A, Mark=B and Size=20 keep rows whose
        /// Mark is A or B and whose Size is 20. An empty list keeps every row.
        /// </summary>
        private void FilterByCells(List<DataGridViewCell> cells)
        {
            DataTable tmpTable = GetTmpTable((DataTable)dataGridView.DataSource, false);

            //соответствие найденных параметров столбцам в выбранном списке
            Dictionary<int, bool> colReference = new Dictionary<int, bool>(cells.Count);
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                colReference.Clear();
                //установка соответствия для столбцов
                foreach (DataGridViewCell cell in cells)
                {
                    if (!colReference.ContainsKey(cell.ColumnIndex))
                    {
                        colReference.Add(cell.ColumnIndex, false);
                    }
                    //выбор параметра, если у записи на этом индексе данные такие же как и в выбранном списке
                    if (row.Cells[cell.ColumnIndex].Value.Equals(cell.Value))
                    {
                        colReference[cell.ColumnIndex] = true;
                    }
                }
                //проверка на соответствие выбранным столбцам
                bool isFiltered = true;
                foreach (bool isFinded in colReference.Values)
                {
                    if (!isFinded)
                    {
                        isFiltered = false;
                        break;
                    }
                }
                DataRow r = ((DataRowView)row.DataBoundItem).Row;
                if (isFiltered)
                {
                    DataRow tmpRow = tmpTable.NewRow();
                    foreach (DataColumn col in tmpTable.Columns)
                    {
                        tmpRow[col.ColumnName] = r[col.ColumnName];
                    }
                    tmpTable.Rows.Add(tmpRow);
                }
            }
            ShowTmpTable(tmpTable);
        }

        private void removeAllFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Rebuilds the grid from the selected node, dropping every row filter.
            TreeViewEventArgs e2 = new TreeViewEventArgs(treeViewIn.SelectedNode);
            treeViewIn_AfterSelect(sender, e2);
        }

        /// <summary>
        /// Builds one column per visible selected column, each holding its sorted distinct
        /// non-empty values from the visible rows, stacked from the first row. Example: three
        /// values in one column and one in another give three rows, the shorter column empty below
        /// its first. The cells the user picks are mapped to matching grid cells and passed to
        /// FilterByCells.
        /// </summary>
        private void distinctValuesInColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IEnumerable<DataGridViewColumn> columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct();
            DataTable distinctTable = new DataTable();
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                if (columns.Contains(col))
                {
                    distinctTable.Columns.Add(col.Name, col.ValueType);
                }
            }
            foreach (DataGridViewColumn column in columns)
            {
                IEnumerable<object> full = dataGridView.Rows.Cast<DataGridViewRow>().Where(row => row.Visible && row.Cells[column.Index].Value != DBNull.Value).OrderBy(row => row.Cells[column.Index].Value).Select(row => row.Cells[column.Index].Value).Distinct();
                int i = 0;
                foreach (object item in full)
                {
                    DataRow dataRow;
                    if (i < distinctTable.Rows.Count)
                    {
                        dataRow = distinctTable.Rows[i];
                    }
                    else
                    {
                        dataRow = distinctTable.NewRow();
                        distinctTable.Rows.Add(dataRow);
                    }
                    dataRow[column.Name] = item;
                    i++;
                }
            }
            using (MilaTix.Revit.Extentions.Common.Controls.DistinctValuesForm currentDistinctValuesForm = new MilaTix.Revit.Extentions.Common.Controls.DistinctValuesForm(distinctTable))
            {
                currentDistinctValuesForm.ShowDialog();
                if (currentDistinctValuesForm.DialogResult == DialogResult.OK)
                {
                    List<DataGridViewCell> cells = new List<DataGridViewCell>();
                    foreach (DataGridViewCell mtCell in currentDistinctValuesForm.SelectedCells)
                    {
                        foreach (DataGridViewRow dgRow in dataGridView.Rows)
                        {
                            // Only the first grid cell with the same value in that column is
                            // taken; one cell per value is enough for FilterByCells.
                            if (mtCell.Value.Equals(dgRow.Cells[mtCell.OwningColumn.Name].Value))
                            {
                                cells.Add(dgRow.Cells[mtCell.OwningColumn.Name]);
                                break;
                            }
                        }
                    }
                    FilterByCells(cells);
                }
            }
        }

        /// <summary>
        /// Select Column needs the selected cells to lie in exactly one column; Change Value also
        /// needs that column, and every selected cell, to be editable. Delete Rows keeps the
        /// disabled state set in InitializeComponent.
        /// </summary>
        private void cmGrid_Opening(object sender, CancelEventArgs e)
        {
            List<DataGridViewColumn> columns = GetSelectedColumns();


            menuItemChangeValue.Enabled = false;
            menuItemSelectColumn.Enabled = false;
            if (columns.Count == 1)
            {
                menuItemSelectColumn.Enabled = true;
                if (!columns[0].ReadOnly)
                {
                    menuItemChangeValue.Enabled = true;
                }
            }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ReadOnly)
                {
                    menuItemChangeValue.Enabled = false;
                    break;
                }
            }
        }

        private List<DataGridViewColumn> GetSelectedColumns()
        {
            // Distinct owning columns of all selected cells, hidden columns included.
            IEnumerable<DataGridViewColumn> columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct();
            return columns.ToList();
        }
        #endregion

        private void btCancel_Click(object sender, EventArgs e)
        {
            // For a form shown with ShowDialog, setting DialogResult also closes it.
            this.DialogResult = DialogResult.Cancel;
        }
        #region Размер и положение окна сохранение
        /// <summary>
        /// Saves the position and size into static fields, so the next instance in the same process
        /// opens where this one closed.
        /// </summary>
        private void BalancingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            height = this.Height;
            width = this.Width;
        }

        private void SetPosition()
        {
            // An X of 0 counts as nothing saved, so a window closed at X = 0 reopens at (100, 100)
            // with its designer size.
            if (locationX != 0)
            {
                Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
            }
            else
            {
                Location = new System.Drawing.Point(100, 100);
            }
        }

        private void BalancingFormForm_Load(object sender, EventArgs e)
        {
            SetPosition();
        }
        #endregion

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
        }

        #region declarations

        /// <summary>
        /// Ids of elements already marked by CheckLeaves; the list lasts for the form's lifetime,
        /// so a later pass does not add them again.
        /// </summary>
        public System.Collections.Generic.List<ElementId> setPointElements = new System.Collections.Generic.List<ElementId>();

        /// <summary>
        /// словарь, где ключ - id трубы, а значение - это структура, содержащая информацию об оповещателях и их количество.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, PipeFixtureInformation> pipeFixtureInformationDictionary = new System.Collections.Generic.Dictionary<long, PipeFixtureInformation>();

        public bool DesignPointMode;

        /// <summary>
        /// Row filter used by FilterRows; it receives the bound DataRow as object.
        /// </summary>
        private delegate bool ShowRow<T>(T x);
        #endregion
        #region FormPosition
        /// <summary>
        /// Shared by all instances; 0 means no position has been saved yet.
        /// </summary>
        private static int locationX = 0;
        private static int locationY = 0;
        private static int height = 0;
        private static int width = 0;
        private System.ComponentModel.IContainer components;
        private TreeView treeViewIn;
        private TableLayoutPanel tableLayoutPanelGrid;
        private DataGridView dataGridView;
        private ContextMenuStrip cmGrid;
        private ToolStripMenuItem menuItemChangeValue;
        private ToolStripMenuItem menuItemDeleteRows;
        private ToolStripMenuItem menuItemSelectColumn;
        private ToolStripMenuItem menuItemfilterBySelectedData;
        private ToolStripMenuItem menuItemdistinctValuesInColumn;
        private ToolStripMenuItem menuItemRemoveAllFilters;
        private ToolStripMenuItem menuItemCopyToClipboard;
        private ToolStripSeparator toolStripSeparator2;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel5;
        private ToolStripSeparator toolStripSeparator3;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelExportDrawSelect;
        private Button buttonSelectParameters;
        private TableLayoutPanel tableLayoutPanelOKCancel;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonExcel;
        private Button buttonDrawTable;

        #endregion
    }
}
