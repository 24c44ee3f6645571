/*
 * Moves bid data between the grid, an Excel workbook and the Revit elements behind each row, and
 * keeps formula results and the grouping tree in step. Excel import copies the grid table's
 * schema, adds a hidden Id column and passes the table to the Excel reader. ChangeValues then
 * writes each cell to the matching element parameter inside one transaction and refreshes only the
 * changed elements. RecalculateAllFormulas runs the configured formulas over the elements behind
 * BidDataHolder.DT and then refreshes everything. New rows are appended to the grid's table and
 * grouped into tree nodes, and _treeRows records which rows belong to each leaf node.
 */
using Ac.Mui;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.CalculateValue;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ExcelExportImport = MilaTix.Revit.ExcelReader.ExcelExportImport;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : System.Windows.Forms.UserControl
    {
        #region Methods

        private void buttonImportFromExcel_Click(object sender, EventArgs e)
        {
            // A subscribed ImportFromExcelClick handler replaces the built-in import completely;
            // the grid is not touched here.
            if (ImportFromExcelClick != null)
            {
                ImportFromExcelClick(sender, e);
                return;
            }

            // Without a bound data source there is no schema to copy, so the click does nothing.
            if (dataGridView != null && dataGridView.DataSource != null)
            {
                try
                {
                    DataTable dt = ((DataTable)dataGridView.DataSource).Clone();

                    dt.Columns.Add("Id", typeof(int));
                    dt.Columns["Id"].ExtendedProperties.Add("Visible", false);

                    foreach (DataRow item in dt.Rows)
                    {
                        item["Id"] = ((ElementInfoCS)item["ZALTEZAElementHid"]).Id;
                    }

                    // The two object-valued columns are dropped, so the table given to the reader
                    // holds only value columns plus Id.
                    dt.Columns.Remove("ParameterInfoList");
                    dt.Columns.Remove("ZALTEZAElementHid");

                    // The table is passed by reference, so the reader may hand back a different
                    // table; ChangeValues uses whatever table comes back.
                    ExcelExportImport.Import.ImportFromExcel(ref dt);

                    ChangeValues(dt);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs every configured formula against the elements of the current data rows. With an
        /// empty table, no ParameterInfoList column or no elements, nothing is shown or refreshed.
        /// On an exception, the progress window is hidden and the error message is shown.
        /// </summary>
        public void RecalculateAllFormulas()
        {
            try
            {
                if (BidDataHolder.DT != null && BidDataHolder.DT.Rows != null && BidDataHolder.DT.Rows.Count > 0 &&
                    BidDataHolder.DT.Columns.Contains("ParameterInfoList"))
                {
                    // The elements are taken from the rows of BidDataHolder.DT, not from the grid,
                    // so grid filtering does not limit the recalculation.
                    List<Element> elements = BidDataUtils.GetDataTableRowsElements(BidDataHolder.DT);

                    if (elements != null && elements.Count > 0)
                    {
                        ProgressUtilities.ShowProgress(Localization.GetString("messageRecalculatingParameterValuesByFormulas"), true, true);

                        // The check family depends on the document's display units. IMPERIAL
                        // selects I_FormulaCheckFamily.rfa and any other unit system selects
                        // M_FormulaCheckFamily.rfa, both under LibraryLocation.
                        string forcedFamilyFileLocation = Path.Combine(LibraryLocation,
                            DocumentHolder.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "I_FormulaCheckFamily.rfa" : "M_FormulaCheckFamily.rfa");

                        foreach (ParameterFormulas parameterFormula in FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas)
                        {
                            // The cancel flag is checked before and after each formula. A cancel
                            // pressed during a long formula therefore stops the loop before the
                            // next formula starts.
                            if (ProgressUtilities.WasTerminatedByUser())
                                break;

                            // Entries with no current formula, no target parameter or blank
                            // formula text are skipped, but they still pass through both cancel
                            // checks.
                            if (parameterFormula != null && parameterFormula.CurrentFormula != null &&
                                parameterFormula.Parameter != null && !string.IsNullOrWhiteSpace(parameterFormula.CurrentFormula.formulaTXT))
                            {
                                ProgressUtilities.SetStatus(string.Format(Localization.GetString("messageCalculatingFormula"), parameterFormula.CurrentFormula.formulaTXT));

                                parameterFormula.CurrentFormula.CalculateFormulaForElements(DocumentHolder.CurrentProjectDocument, elements, parameterFormula.Parameter,
                                    forcedFamilyFileLocation, IsModeless);
                            }

                            if (ProgressUtilities.WasTerminatedByUser())
                                break;
                        }

                        // The progress window is hidden before the refresh, and the refresh runs
                        // even when the user cancelled part way through.
                        ProgressUtilities.Hide();

                        RefreshAllDataByUpdatingInfoAndSavedParameters();
                    }
                }
            }
            catch (Exception ex)
            {
                ProgressUtilities.Hide();
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        public void AddNewDataRowsToGrid(DataTable newDataTable)
        {
            try
            {
                // The grid may be bound to a DataTable or to a DataView. A view is resolved to its
                // underlying table, and any other source leaves dt null, so nothing is added.
                DataTable dt = dataGridView.DataSource as DataTable;

                if (dt == null)
                    if (dataGridView.DataSource is DataView)
                        dt = (dataGridView.DataSource as DataView).Table;

                if (dt != null && dt.Columns != null)
                {
                    foreach (DataRow row in newDataTable.Rows)
                    {
                        // Rows that the active filter would hide are not added, so the grid keeps
                        // matching its filter.
                        if (FilterAndSortControl.CheckRowFilter(row, dt))
                        {
                            DataRow row2 = dt.NewRow();

                            foreach (DataColumn column in dt.Columns)
                            {
                                try
                                {
                                    // The values are copied by column name. A column missing from
                                    // the new table throws, the error is swallowed, and that cell
                                    // keeps the column's default value.
                                    row2[column.ColumnName] = row[column.ColumnName];
                                }
                                catch { }
                            }

                            dt.Rows.Add(row2);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        public void RemoveDataRowsFromGrid(List<long> elementIdsForRemove)
        {
            // Removal is delegated to BidDataUtils, which works directly on the grid.
            BidDataUtils.RemoveDataRowsFromGrid(dataGridView, elementIdsForRemove);
        }


        public void AddNewDataRowentryToTreeView()
        {
            treeView.BeginUpdate();
            TreeNode rootNode = null;

            // A root node is created only when the tree is empty. It is named after the project
            // information, or a localized caption when that name is blank.
            if (treeView.Nodes == null || treeView.Nodes.Count == 0)
            {
                if (!string.IsNullOrWhiteSpace(BidDataHolder.DocumentHolder.ProjectInformationName))
                    rootNode = treeView.Nodes.Add(BidDataHolder.DocumentHolder.ProjectInformationName);
                else
                    rootNode = treeView.Nodes.Add(Localization.GetString("globalCaptionDocument"));
            }
            else
            {
                rootNode = treeView.Nodes[0];
            }

            foreach (DataRow row in BidDataHolder.DT.Rows)
            {
                // The rows of deleted elements stay in the table as Deleted, and their values can't be read.
                if (row.RowState == DataRowState.Deleted) continue;
                TreeNode parentNode = rootNode;

                // Each group field adds one tree level. With fields Level and Type, a row with L1
                // and Wall ends under root > L1 > Wall. A field the table lacks is skipped, so the
                // row attaches one level higher.
                foreach (string fieldName in _groupFields)
                {
                    if (BidDataHolder.DT.Columns.Contains(fieldName))
                    {
                        object value = row[fieldName];

                        TreeNode childNode = null;

                        foreach (TreeNode node in parentNode.Nodes)
                        {
                            BidBrowserTreeViewTag tag = node.Tag as BidBrowserTreeViewTag;

                            // Existing children are matched by the raw field value stored in their
                            // tag, not by their display text.
                            if (value.Equals(tag.FieldValue))
                            {
                                childNode = node;
                                break;
                            }
                        }

                        if (childNode == null)
                        {

                            // An empty value gets a localized caption as its text. The tag still
                            // keeps the raw value, so later rows with the same empty value find
                            // this node.
                            if (value == null || String.IsNullOrEmpty(value.ToString()))
                            {
                                childNode = parentNode.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                            }
                            else
                            {
                                childNode = parentNode.Nodes.Add(value.ToString());
                            }
                            childNode.Tag = new BidBrowserTreeViewTag(fieldName, value);
                        }

                        parentNode = childNode;
                    }
                }

                // _treeRows maps each leaf node to its rows. The Contains check keeps a row from
                // being listed twice when the method runs again over the same table.
                if (!_treeRows.ContainsKey(parentNode))
                    _treeRows.Add(parentNode, new List<DataRow>());

                if (!_treeRows[parentNode].Contains(row))
                    _treeRows[parentNode].Add(row);
            }
            treeView.EndUpdate();
        }

        #region Changing values Excel



        public void ChangeValues(DataTable dtForExcel)
        {
            try
            {
                // A null or empty table opens no transaction, but the finally block and the
                // ExecuteUpdater assignment still run.
                if (dtForExcel != null && dtForExcel.Rows.Count > 0)
                {
                    List<Element> elements = new List<Element>();
                    List<string> changedParamNames = new List<string>();

                    StartTransaction(Localization.GetString("menuItemChangeValue"));

                    foreach (DataRow row in dtForExcel.Rows)
                    {
                        // Rows with an empty Id are skipped.
                        string sId = row["Id"].ToString();
                        if (!string.IsNullOrEmpty(sId))
                        {
                            // A non-numeric Id throws here. The outer catch then abandons the
                            // remaining rows and shows the error.
                            Element element = DocumentHolder.CurrentProjectDocument.GetElement(ElementIdWrapper.Create(int.Parse(sId)));
                            foreach (DataColumn column in dtForExcel.Columns)
                            {
                                string parameterName = column.ColumnName;

                                // Every column name is tried as a parameter name on the instance
                                // or its type. Columns that match no parameter are ignored.
                                Parameter parameter = ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName);

                                // Read-only columns and the Id column are never written.
                                if (parameter != null && !column.ReadOnly && parameterName != "Id")
                                {
                                    var newValue = row[parameterName];

                                    // Only values that were set successfully are recorded. The
                                    // element is added once per changed cell, so it can appear in
                                    // the list several times.
                                    if (ElementUtils.ParameterUtilsAc.SetParameterValueNonApi(DocumentHolder.CurrentProjectDocument, parameter, newValue))
                                    {
                                        elements.Add(element);
                                        if (!changedParamNames.Any(x => x == parameterName))
                                            changedParamNames.Add(parameterName);
                                    }
                                }
                            }
                        }

                    }

                    // EndTransaction(false) runs only when at least one value changed. The finally
                    // block then calls EndTransaction(true) on every path, including after an
                    // exception.
                    if (elements.Count > 0 && changedParamNames.Count > 0)
                    {
                        EndTransaction(false);

                        // Only the changed elements and the changed parameter names are refreshed,
                        // not the whole grid.
                        RefreshDataLIGHT(elements, changedParamNames);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                EndTransaction(true);
            }
            // ExecuteUpdater is set after every call, whether the import succeeded, failed or
            // changed nothing.
            ExecuteUpdater = true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
