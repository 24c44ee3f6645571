/*
 * Context-menu handlers for the bid-data grid. They read the grid's selected cells or rows, open
 * dialogs to pick values, sort fields or a target parameter, and then either filter and sort the
 * grid through FilterAndSortControl or write Revit parameter values. Handlers that change the
 * model hand their work to TaskExecutor.ExecuteTaskModalOrModless with ModelessDomainName. Inside
 * that task they call StartTransaction, call EndTransaction(false, false) only once something has
 * changed, refresh the touched elements with RefreshDataLIGHT, and reach EndTransaction(true,
 * false) in a finally block on every path. The copy and paste handlers share the cellValues field:
 * copy fills it and a later paste reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Data;
using System.Xml.Serialization;
using Ac.Mui;
using MilaTix.Common;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.Common.Model;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.StorageClasses;
using MilaTix.Global;
using MilaTix.ProgressBar;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using MilaTix.Revit.Extentions.BIDGUI.Forms;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.Common;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.SortGrids;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : UserControl
    {
        /// <summary>
        /// Deletes the given elements from the current project document.
        /// </summary>
        protected void DeleteElements(ElementSet elementSetForDelete)
        {
            try
            {
                // A null or empty set is ignored. A deletion error is shown to the user.
                if (elementSetForDelete != null && elementSetForDelete.Size > 0)
                {
                    DocumentUtils.DeleteElement(DocumentHolder.CurrentProjectDocument,
                        elementSetForDelete);
                }
            }
            catch (Exception ex)
            {
                Revit.Extentions.Utilities.ProgressUtilities.Hide();
                MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #region TreeMenuEvents

        /// <summary>
        /// Builds a table with one column for each visible column that holds a selected cell. Each
        /// column is filled from the top with that column's own sorted distinct values, so a row of
        /// the table does not correspond to any single grid row. For example, if column A holds 3,
        /// 1, 3 and column B holds x, the rows are (1, x) and (3, empty). The user's picks from
        /// that table then become a row filter on the grid.
        /// </summary>
        public void menuItemDistinctValues_Click(object sender, EventArgs e)
        {
            // The query is deferred, so it is re-run against the current selection by each
            // Contains call and by the foreach below.
            var columns = dataGridView.SelectedCells.Cast<System.Windows.Forms.DataGridViewCell>()
                .Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct();

            DataTable dataTableDisplayed = new DataTable();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Walking the grid's column collection, rather than the selection, gives the table the
            // grid's column order.
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (columns.Contains(column))
                {
                    // The name check ignores case, so two grid columns whose names differ only in
                    // case share one table column, and the first one's header text is kept.
                    if (!dataTableDisplayed.Columns.Contains(column.Name, true))
                    {
                        dataTableDisplayed.Columns.Add(column.Name, column.ValueType);
                        headers.Add(column.Name, column.HeaderText);
                    }
                }
            }

            foreach (var column in columns)
            {
                // Rows hidden by the current filter and DBNull cells are left out. Values are
                // sorted before Distinct, so each column lists its values in ascending order.
                var distinctValues = dataGridView.Rows.Cast<DataGridViewRow>()
                    .Where(row => row.Visible && row.Cells[column.Index].Value != DBNull.Value)
                    .OrderBy(row => row.Cells[column.Index].Value).Select(row => row.Cells[column.Index].Value)
                    .Distinct();
                // rowIndex starts again at zero for every column, so rows created for an earlier,
                // longer column are reused, and shorter columns leave their remaining cells empty.
                int rowIndex = 0;
                foreach (object distinctValue in distinctValues)
                {
                    DataRow dataRow;
                    if (rowIndex < dataTableDisplayed.Rows.Count)
                    {
                        dataRow = dataTableDisplayed.Rows[rowIndex];
                    }
                    else
                    {
                        dataRow = dataTableDisplayed.NewRow();
                        dataTableDisplayed.Rows.Add(dataRow);
                    }

                    dataRow[column.Name] = distinctValue;
                    rowIndex++;
                }
            }

            var distinctValuesForm = new DistinctValuesForm(dataTableDisplayed, headers);
            // Uses 120 pixels per column, but only when the result is wider than 300 and narrower
            // than this control. For example, 3 columns give 360 and are applied, while 2 columns
            // give 240 and leave the dialog's default width.
            var width = dataTableDisplayed.Columns.Count * 120;
            if (width < this.Width && width > 300)
                distinctValuesForm.Width = (int)width;
            distinctValuesForm.ShowDialog();
            if (distinctValuesForm.DialogResult == DialogResult.OK)
            {
                // For each picked value, the first grid row whose cell in the same-named column
                // holds an equal value supplies one representative cell. Hidden rows are included
                // in this search.
                List<DataGridViewCell> filterCells = new List<System.Windows.Forms.DataGridViewCell>();
                foreach (DataGridViewCell selectedCell in distinctValuesForm.SelectedCells)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (selectedCell.Value.Equals(row.Cells[selectedCell.OwningColumn.Name].Value))
                        {
                            filterCells.Add(row.Cells[selectedCell.OwningColumn.Name]);
                            break;
                        }
                    }
                }

                // The filter dictionary is stored on RowFilterGrid and the grid is then filtered
                // by the same cells.
                FilterAndSortControl.RowFilterGrid = FilterAndSortControl.GetDictionary(filterCells);
                FilterAndSortControl.FilterByCells(filterCells);
            }
        }

        /// <summary>
        /// Filters the grid down to the elements currently selected in the active Revit view. The
        /// selection is limited to the categories set on BidDataHolder and converted to element
        /// info before FilterAndSortControl shows it. Each stage stops quietly on a null or empty
        /// result, and any exception ends the handler without a message.
        /// </summary>
        public void menuItemFilterSelectedEleemnts_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.BidDataHolder.CategoriesAreSet())
                {
                    var categories = this.BidDataHolder.CategoriesId;
                    if (categories != null && categories.Count > 0)
                    {
                        var elements = SelectionUtils.GetElementsFromSelection(
                            this.BidDataHolder.DocumentHolder.ActiveUiDocument,
                            categories);
                        if (elements != null && elements.Count > 0)
                        {
                            var elementsInfo = this.BidDataHolder.ConvertElementsToElementInfo(elements);
                            if (elementsInfo != null && elementsInfo.Count > 0)
                            {
                                FilterAndSortControl.ShowSelectedElements(elementsInfo);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void menuItemFilterBySelectedData_Click(object sender, EventArgs e)
        {
            // The selected field is replaced with a fresh list of the selected cells, in the order
            // SelectedCells returns them.
            selected = new List<System.Windows.Forms.DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                selected.Add(cell);
            }

            FilterAndSortControl.RowFilterGrid = FilterAndSortControl.GetDictionary(selected);
            // This overload receives the dictionary just stored on RowFilterGrid instead of the
            // cell list.
            FilterAndSortControl.FilterByCells(FilterAndSortControl.RowFilterGrid);
        }

        public void menuItemSort_Click(object sender, EventArgs e)
        {
            // The controller derives both filter objects from the grid. They are passed to
            // FormSortDgv, and the chosen fields are read back from elementFilter once the dialog
            // closes.
            BidDataSortControler sortControler = new BidDataSortControler(dataGridView);
            BidDataFormInfoPersistance.ElementFilter elementFilter;
            BidDataFormInfoPersistance.ElementFilterSelected elementFilterSelected;
            sortControler.GetFilter(out elementFilter, out elementFilterSelected);

            try
            {
                // The current cell position is saved so it can be restored after sorting.
                // SelectedCells[0] throws when nothing is selected, and the catch turns that into
                // -1 for both indexes.
                FilterAndSortControl.ColumnIndex = dataGridView.SelectedCells[0].ColumnIndex;
                FilterAndSortControl.RowIndex = dataGridView.SelectedCells[0].RowIndex;
            }
            catch
            {
                FilterAndSortControl.ColumnIndex = -1;
                FilterAndSortControl.RowIndex = -1;
            }

            FormSortDgv formSortDgv = new FormSortDgv(elementFilter, elementFilterSelected, Localization.GetString("message052"));
            formSortDgv.ShowDialog();

            if (formSortDgv.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Only an OK result leads to a sort. Failures while reading the fields or
                    // sorting end the handler without a message.
                    var fields = elementFilter.DeserializeSelected().Fields;
                    FilterAndSortControl.SortDataGridView(fields);
                    if (FilterAndSortControl.ColumnIndex >= 0 && FilterAndSortControl.RowIndex >= 0)
                    {
                        try
                        {
                            // The position is restored by row and column index. After sorting, the
                            // same position may hold a different element.
                            dataGridView.CurrentCell = dataGridView.Rows[FilterAndSortControl.RowIndex]
                            .Cells[FilterAndSortControl.ColumnIndex];
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Both indexes are reset to -1 once the dialog has closed, whether or not a sort ran.
            FilterAndSortControl.ColumnIndex = -1;
            FilterAndSortControl.RowIndex = -1;
        }

        public void menuItemSortMark_Click(object sender, EventArgs e)
        {
            // The work runs through the task executor in ModelessDomainName. The sender and event
            // arguments are passed through to the task unchanged.
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemSortMark_ClickTask(sender, e); },
                ModelessDomainName);
        }

        public void menuItemSortMark_ClickTask(object sender, EventArgs e)
        {
            try
            {
                String categoryParameterName = null;
                List<Element> elements = BidDataUtils.GetSelectedElements(dataGridView);

                // When the selection yields no elements or only one, every element behind the
                // grid's rows is used instead, so a single selected row sorts the whole table.
                if (elements == null || (elements != null && (elements.Count == 0 || elements.Count == 1)))
                {
                    elements = BidDataUtils.GetGridViewRowsElements(dataGridView);
                }

                if (elements != null && elements.Count > 0)
                {
                    // The transaction is opened before the category check, so the finally block
                    // below must close it on every path, including when nothing is sorted.
                    StartTransaction(Localization.GetString("FormSortMark_TabPageSortMark"));
                    var usedCategories = this.ExtractAvailableCategoriesFromElements(elements);
                    // Grid lines are handled on their own. When they are the only category, every
                    // grid element known to BidDataHolder is sorted, not just the rows in the
                    // table.
                    if (usedCategories.Count == 1 && usedCategories[0].Id.IntOrLong() ==
                        (int)BuiltInCategory.OST_Grids)
                    {
                        elements = this.BidDataHolder.GetAllElementsAsElementsForCategory((long)BuiltInCategory.OST_Grids);
                        if (elements != null && elements.Count > 0)
                        {
                            SortGrids.Sort(DocumentHolder.CurrentProjectDocument, true, null,
                                elements);
                            EndTransaction(false, false);
                            // The column to refresh defaults to "Name" and is replaced by the
                            // localized label of DATUM_TEXT when that lookup succeeds and is not
                            // blank.
                            categoryParameterName = "Name";
                            try
                            {
                                string categoryName =
                                    LabelUtils.GetLabelFor(BuiltInParameter
                                        .DATUM_TEXT);
                                if (!string.IsNullOrWhiteSpace(categoryName))
                                    categoryParameterName = categoryName;
                            }
                            catch
                            {
                            }

                            // Both the name column and the type column are added to the displayed
                            // parameters if they are missing. The refresh receives true when
                            // either call reports that a column was added.
                            bool paramNameAdded = AddToSelectedAndAllParametersIfNotExist(categoryParameterName,
                                elements);
                            bool typeParamNameAdded = AddToSelectedAndAllParametersIfNotExist(
                                ParameterInfo.GetTypeParameterInfo());
                            RefreshDataLIGHT(elements, new List<string> { categoryParameterName, "Type" },
                                paramNameAdded || typeParamNameAdded);
                        }
                    }
                    else
                    {
                        Parameter categoryParameter = null;
                        // For other categories, the parameter to number is chosen from the grid.
                        // Its name and Parameter come back through the ref arguments, and nothing
                        // happens when the method returns false.
                        if (ParameterSelectionUtils.GetParameterForSortMark(dataGridView,
                            DocumentHolder.CurrentProjectDocument,
                            ref categoryParameterName, ref categoryParameter, elements))
                        {
                            List<Element> elementsOut = null;
                            // Sorting uses the first element's category and may change the
                            // parameter name and the element list through ref. The elements to
                            // refresh come back in elementsOut and are used only when the result
                            // is Succes.
                            var resultCode = SortMarkFunctions.Sort(DocumentHolder.UiApp,
                                elements[0].Category,
                                ref categoryParameterName, ref elements,
                                out elementsOut, LibraryLocation);
                            if (resultCode == FormExitCodes.Succes)
                            {
                                bool paramNameAdded = AddToSelectedAndAllParametersIfNotExist(categoryParameterName,
                                    elementsOut);
                                EndTransaction(false, false);
                                RefreshDataLIGHT(elementsOut, new List<string> { categoryParameterName },
                                    paramNameAdded);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("FormSortMark_TabPageSortMark"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This runs on every path, including after EndTransaction(false, false) has
                // already been called in one of the branches above.
                EndTransaction(true, false);
            }

            // The progress display is hidden after the finally block, whether or not the sort
            // succeeded.
            Progress.Hide();
        }

        /// <summary>
        /// Clears the row filter by setting _resetRowFilterGrid and then replaying
        /// treeView_AfterSelect for the currently selected tree node. The flag must be set before
        /// that call.
        /// </summary>
        public void menuItemRemoveFilter_Click(object sender, EventArgs e)
        {
            TreeViewEventArgs ea = new TreeViewEventArgs(treeView.SelectedNode);
            FilterAndSortControl._resetRowFilterGrid = true;
            treeView_AfterSelect(sender, ea);
        }

        /// <summary>
        /// Collects the selected cells' values into cellValues for a later paste, ordered by row
        /// index. For example, cells selected in rows 5, 2 and 7 are stored in the order of rows 2,
        /// 5, 7. Two selected cells in the same row make dict.Add throw, and the catch then leaves
        /// cellValues empty.
        /// </summary>
        public void menuItemCopy_Click(object sender, EventArgs e)
        {
            cellValues = new List<object>();
            var dict = new Dictionary<int, object>();
            try
            {
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    dict.Add(cell.RowIndex, cell.Value);
                }

                if (dict != null && dict.Count > 0)
                {
                    cellValues.AddRange(dict.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value)
                        .Values.ToList());
                }
            }
            catch
            {
                cellValues = new List<object>();
            }
        }

        /// <summary>
        /// Pastes the copied values down one column, starting at the single selected cell. Each
        /// value moves one row down, even when that row has no element or no matching parameter and
        /// the value is skipped. Values past the last row are dropped. For example, three values
        /// pasted at the last row write only the first one.
        /// </summary>
        public void menuItemPaste_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count == 1 && cellValues != null)
            {
                DataGridViewCell selectedCell = dataGridView.SelectedCells[0];
                int index = selectedCell.RowIndex;
                List<ElementParameterAndObject> elementsToModify = new List<ElementParameterAndObject>();
                foreach (object cellValue in cellValues)
                {
                    if (index < dataGridView.Rows.Count)
                    {
                        ElementAndParameterInfoList row =
                            BidDataUtils.GetElementAndReadParameters(dataGridView.Rows[index]);
                        if (row != null)
                        {
                            var property =
                                row.GetParameterFromList(selectedCell.OwningColumn.Name, StorageType.None);
                            if (property != null)
                            {
                                elementsToModify.Add(new ElementParameterAndObject(row.Element, property.P,
                                    cellValue));
                            }
                        }
                    }

                    index++;
                }

                if (elementsToModify != null && elementsToModify.Count > 0)
                {
                    // The lambda captures selectedCell and elementsToModify, so the write happens
                    // later in the task with the values gathered here.
                    TaskExecutor.ExecuteTaskModalOrModless(
                        () => { SetValuesForElementsAndParameter_Task(selectedCell.OwningColumn.Name, elementsToModify); },
                        ModelessDomainName);
                }
            }
        }

        /// <summary>
        /// Writes each prepared value into its parameter while ExecuteUpdater is switched off. Only
        /// elements whose write returns true are collected. Those elements lead to
        /// EndTransaction(false, false) and a refresh of the single column, with false because no
        /// column is added here. Exceptions are swallowed, and ExecuteUpdater is switched back on
        /// afterwards.
        /// </summary>
        public void SetValuesForElementsAndParameter_Task(string parameterName,
            List<ElementParameterAndObject> elementsToModify)
        {
            this.ExecuteUpdater = false;
            try
            {
                if (elementsToModify != null && elementsToModify.Count > 0)
                {
                    StartTransaction(Localization.GetString("menuItemCopyValue"));
                    List<Element> elements = new List<Element>();
                    foreach (var elementParameterAndObject in elementsToModify)
                    {
                        if (elementParameterAndObject != null && elementParameterAndObject.Element != null &&
                            elementParameterAndObject.Param != null)
                        {
                            if (ParameterUtilsAc.SetParameterValueNonApi(DocumentHolder.CurrentProjectDocument,
                                elementParameterAndObject.Param, elementParameterAndObject.Value))
                            {
                                elements.Add(elementParameterAndObject.Element);
                            }
                        }
                    }

                    if (elements != null && elements.Count > 0)
                    {
                        EndTransaction(false, false);
                        RefreshDataLIGHT(elements, new List<string> { parameterName }, false);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                EndTransaction(true, false);
            }

            this.ExecuteUpdater = true;
        }

        public void menuItemCopyValue_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCopyValue_ClickTask(sender, e); },
                ModelessDomainName);
        }

        /// <summary>
        /// Copies values between two parameters on the selected elements. GetParameterNameFrom
        /// supplies the column's parameter name, its Parameter, the elements and the category from
        /// the grid selection. The user then picks the other parameter from the grid's visible
        /// columns. Each unlinked element is passed to CopyParameterInstanceOrType, and the
        /// elements that change are refreshed for parameterName.
        /// </summary>
        public void menuItemCopyValue_ClickTask(object sender, EventArgs e)
        {
            this.ExecuteUpdater = false;
            try
            {
                String parameterName = null;
                Parameter parameterMain = null;
                List<Element> elements = null;
                Category category = null;
                if (ParameterSelectionUtils.GetParameterNameFrom(dataGridView, DocumentHolder.CurrentProjectDocument,
                    ref parameterName, ref parameterMain, ref elements, ref category))
                {
                    if (elements != null && elements.Count > 0 && !string.IsNullOrWhiteSpace(parameterName))
                    {
                        // The choices are the other visible columns whose parameter on the first
                        // element is stored as a string or with the same storage type as
                        // parameterMain. For example, with a double source column, double and
                        // string columns are offered.
                        List<KeyValuePair<string, Parameter>> availableParameters = dataGridView.Columns
                            .Cast<DataGridViewColumn>()
                            .Where(col => col.Visible && col.Name != parameterName)
                            .Select(col => new { Name = col.Name, Param = ParameterUtilsAc.GetParameter(elements[0], col.Name) })
                            .Where(p => (p.Param != null && p.Param.StorageType == StorageType.String)
                                        || (p.Param != null && p.Param.StorageType ==
                                            parameterMain.StorageType))
                            .Select(p => new KeyValuePair<string, Parameter>(p.Name, p.Param))
                            .ToList();

                        var parametersDisplayModel = new SelectItemViewModel<Parameter>(availableParameters
                            .Select(x => DisplayModelExtensions.ToDisplayModel(x.Value, x.Key, x.Key))
                            .OrderBy(x => x.Name).ToList());
                        Parameter parameter = new SelectItemWithListViewShower<Parameter>(
                            parametersDisplayModel, Localization.GetString("globalCaptionSelectToWhatToCopy"))
                            .Show();
                        // Cancelling the dialog returns early, so ExecuteUpdater is restored here.
                        // The finally block still runs.
                        if (parameter == null)
                        {
                            this.ExecuteUpdater = true;
                            return;
                        }
                        // A single selected element widens the operation to every element behind
                        // the grid's rows.
                        if (elements.Count == 1)
                        {
                            elements = BidDataUtils.GetGridViewRowsElements(dataGridView);
                        }

                        if (elements != null && elements.Count > 0)
                        {
                            bool paramNameAdded =
                                AddToSelectedAndAllParametersIfNotExist(
                                    parameterName, elements);
                            List<Element> elementsChanged = new List<Element>();
                            StartTransaction(Localization.GetString("menuItemCopyValue"));
                            foreach (Element element in elements)
                            {
                                try
                                {
                                    // Linked elements are skipped. An exception on one element is
                                    // ignored so the loop continues with the rest.
                                    if (element != null && !DocumentUtils.IsElementLinked(element,
                                        DocumentHolder.CurrentProjectDocument))
                                    {
                                        if (ParameterUtilsAc.CopyParameterInstanceOrType(element,
                                            parameter.Definition.Name, parameterName))
                                            elementsChanged.Add(element);
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // EndTransaction(false, false) and the refresh happen only when at
                            // least one element reported a change.
                            if (elementsChanged.Count > 0)
                            {
                                EndTransaction(false, false);
                                RefreshDataLIGHT(elementsChanged, new List<string> { parameterName },
                                    paramNameAdded);
                            }
                        }
                        else
                        {
                            MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"),
                                sender.ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }

                // Shown whenever elements is still null or empty at this point, whichever branch
                // above ran.
                if (elements == null || (elements != null && elements.Count == 0))
                {
                    MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), sender.ToString(),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("menuItemCopyValue"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                EndTransaction(true, false);
            }

            this.ExecuteUpdater = true;
        }

        /// <summary>
        /// The method is virtual, so a derived control can replace how the change-value task is
        /// started.
        /// </summary>
        public virtual void menuItemChangeValue_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemChangeValue_ClickTask(sender, e); },
                ModelessDomainName);
        }

        /// <summary>
        /// Asks for a new value for the first selected column and writes it to every selected row's
        /// element. Parameters stored as element ids take a different route: material parameters go
        /// to ChangeMaterial and family-type parameters go to menuItemReplaceNestedType_Click_Task.
        /// Other element-id parameters are left unchanged.
        /// </summary>
        public virtual void menuItemChangeValue_ClickTask(object sender, EventArgs e)
        {
            this.ExecuteUpdater = false;
            try
            {
                List<ElementAndParameterInfoList> list = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);
                if (list != null && list.Count > 0)
                {
                    var columns = DgvUtils.GetSelectedColumns(dataGridView);
                    if ((columns != null) && (columns.Count > 0))
                    {
                        // Only the first selected column is used, even when the selection spans
                        // several columns.
                        String parameterName = columns[0].Name;
                        if (!ElementAndParameterInfoList.CheckIfListContainsElementIdParameterStorageType(list,
                            parameterName))
                        {
                            var parameter =
                                list[0].GetParameterFromList(parameterName, StorageType.None);
                            if (parameter != null)
                            {
                                // The dialog gets the first selected cell, the parameter's storage
                                // type, the document units and the parameter's data type, and
                                // returns the entered value as ReturnValueObject.
                                FormGetValue fg = new FormGetValue(Localization.GetString("menuItemChangeValue"),
                                    dataGridView.SelectedCells[0], parameter.StorageType,
                                    DocumentHolder.CurrentProjectDocument.GetUnits(),
                                    parameter.P.Definition.GetDataType());
                                if (fg.ShowDialog() == DialogResult.OK)
                                {
                                    // When the sender's text contains "datagrid" (ignoring case),
                                    // the transaction gets the localized caption. Otherwise the
                                    // sender's own text is used as the transaction name.
                                    StartTransaction(sender.ToString().ToLower().Contains("datagrid")
                                        ? Localization.GetString("menuItemChangeValue")
                                        : sender.ToString());
                                    List<Element> elements = new List<Element>();
                                    List<String> parameterNamesChanged = new List<string>();
                                    foreach (ElementAndParameterInfoList row in list)
                                    {
                                        try
                                        {
                                            if (row.Element != null && !DocumentUtils.IsElementLinked(row.Element,
                                                DocumentHolder.CurrentProjectDocument))
                                            {
                                                var property = row.GetParameterFromList(parameterName,
                                                    StorageType.None);
                                                // Read-only parameters are skipped, as are linked
                                                // elements. Only writes that return true count as
                                                // changes.
                                                if (property != null && !property.IsReadOnly &&
                                                    ParameterUtilsAc.SetParameterValueNonApi(
                                                        DocumentHolder.CurrentProjectDocument,
                                                        property.P, fg.ReturnValueObject))
                                                {
                                                    elements.Add(row.Element);
                                                    // The list holds at most this one name and serves to
                                                    // gate the refresh below.
                                                    if (!parameterNamesChanged.Any(x => x == parameterName))
                                                    {
                                                        parameterNamesChanged.Add(parameterName);
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if ((elements.Count > 0) && (parameterNamesChanged.Count > 0))
                                    {
                                        EndTransaction(false, false);
                                        RefreshDataLIGHT(elements, parameterNamesChanged, false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (ElementAndParameterInfoList.CheckIfListContainsMaterialTypeParameter(list, parameterName))
                            {
                                StartTransaction(sender.ToString().ToLower().Contains("datagrid")
                                    ? Localization.GetString("menuItemChangeValue")
                                    : sender.ToString());
                                List<Element> elements = new List<Element>();

                                // ChangeMaterial adds the elements it changes to the list through
                                // the ref argument, and only a non-empty list leads to
                                // EndTransaction(false, false) and a refresh.
                                ChangeMaterial(parameterName, list, ref elements);
                                if (elements != null && elements.Count > 0)
                                {
                                    EndTransaction(false, false);
                                    RefreshDataLIGHT(elements, new List<string>() { parameterName }, false);
                                }
                            }
                            else
                            {
                                if (ElementAndParameterInfoList.CheckIfListContainsFamilyTypeParameterType(list,
                                    parameterName))
                                {
                                    // The nested-type replacement runs directly inside this task's
                                    // try block, so it finishes before the finally block's
                                    // EndTransaction(true, false).
                                    menuItemReplaceNestedType_Click_Task(sender, e);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("menuItemChangeValue"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                EndTransaction(true, false);
            }

            this.ExecuteUpdater = true;
        }
                #endregion
    }
}
