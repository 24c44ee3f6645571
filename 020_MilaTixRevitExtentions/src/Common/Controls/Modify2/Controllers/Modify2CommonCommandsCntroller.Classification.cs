/*
 * Writes classification values into Revit element text parameters and updates the element browser
 * grid afterwards. The two CreateSharedParametersForCCSS overloads and the hierarchical
 * classification path share one pattern. They gather every distinct category that allows bound
 * parameters and look up the open "MODIFY2_TEST" form. If that form is modeless they open their
 * own outer Transaction; they then open a SubTransaction, build shared parameter definitions, and
 * ask the user to confirm any newly created ones. After that they commit, write values per
 * element, commit the outer transaction, and register and refresh the written columns in
 * _elementBrowser. The menu handlers only pick a classification file and mode for
 * InvokeClassificationForm, and the last three methods reposition items in GridContextMenu.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.Common.Controls.Modify2;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.UniformatClasificationReader;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Forms;
using MilaTix.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Utilities.Extensions;

using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
        /// <summary>
        /// Each ElementDataRow pairs an element with a DataRow. Every column of the first row's
        /// table, except GUID and ID, becomes a shared text parameter, and each element receives
        /// the values of its own row. Column names come only from elementDataRowList[0], so all
        /// rows are expected to share that table's columns.
        /// </summary>
        private void CreateSharedParametersForCCSS(List<ElementDataRow> elementDataRowList)
        {
            // A null or empty list changes nothing in the model and only shows the no-selection
            // message.
            if (elementDataRowList != null && elementDataRowList.Count > 0)
            {

                // The set is the binding target for every definition below. Rows with a null
                // element or category are skipped, Contains keeps each category once (three walls
                // and a door give two entries), and the empty catch stops one failing element from
                // ending the loop.
                Autodesk.Revit.DB.CategorySet categorySet = new Autodesk.Revit.DB.CategorySet();

                foreach (ElementDataRow elementDataRow in elementDataRowList)
                    try
                    { if (elementDataRow != null && elementDataRow.element != null && elementDataRow.element.Category != null && elementDataRow.element.Category.AllowsBoundParameters && !categorySet.Contains(elementDataRow.element.Category)) categorySet.Insert(elementDataRow.element.Category); }
                    catch { }

                // If no category can take bound parameters, the method returns silently without a
                // message.
                if (categorySet != null && categorySet.Size > 0)
                {
                    // Nothing happens unless the form is open, and its Modal flag decides who owns
                    // the outer transaction.
                    System.Windows.Forms.Form form = FormUtilities.GetFormOpen("MODIFY2_TEST");
                    if (form != null)
                    {
                        Autodesk.Revit.DB.Transaction modelessTransaction = null;
                        // When modeless, this method opens the outer transaction and must commit
                        // or roll it back itself. When modal, the SubTransaction below relies on a
                        // transaction already open on _document, because Revit only starts a
                        // SubTransaction inside an open Transaction.
                        if (!form.Modal)
                        {
                            modelessTransaction = new Autodesk.Revit.DB.Transaction(_document);
                            modelessTransaction.Start(ConfigAppDomain.GetComponentDisplayName());
                        }
                        // The sub transaction wraps parameter creation so that a Cancel in the
                        // confirmation dialog can undo just that step.
                        SubTransaction subTransaction = new SubTransaction(_document);
                        subTransaction.Start();
                        try
                        {
                            // Keyed by column name, and filled through the indexer so a repeated
                            // name overwrites instead of throwing.
                            Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition> newSharedParameters = new Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition>();
                            // GUID and ID are bookkeeping columns of the classification table and
                            // are never turned into parameters or written.
                            foreach (DataColumn dataColumn in elementDataRowList[0].dataRow.Table.Columns)
                            {
                                if (!dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_GUID) && !dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_ID))
                                {
                                    // The three code-and-description columns differ from all other
                                    // columns only in the fifth Definition argument, false instead
                                    // of true. Spec, category set and group are the same for all
                                    // of them.
                                    if (dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSClassCodeAndDescription) || dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSSubClassCodeAndDescription) || dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSSpaceMainClassDescription))
                                    {
                                        newSharedParameters[dataColumn.ColumnName] = new MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition(dataColumn.ColumnName, SpecTypeId.String.Text,
                                                categorySet, Autodesk.Revit.DB.GroupTypeId.Data, false, false);
                                    }
                                    else
                                    {
                                        newSharedParameters[dataColumn.ColumnName] = new MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition(dataColumn.ColumnName, SpecTypeId.String.Text,
                                                categorySet, Autodesk.Revit.DB.GroupTypeId.Data, true, false);
                                    }
                                }
                            }
                            // The results of this call are read back through the static
                            // CreatedParameters and ExistingParameters properties right after it,
                            // so those must be read before the shared parameter helper is called
                            // again.
                            MilaTix.Revit.Extentions.Utilities.SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document, "C_S_P.txt", ConfigAppDomain.GetComponentDisplayName(), newSharedParameters, false, true, false, false, false, false);

                            string createdParametersString = MilaTix.Revit.Extentions.Utilities.SharedParameters.CreatedParameters;
                            string existingParametersString = MilaTix.Revit.Extentions.Utilities.SharedParameters.ExistingParameters;
                            string messageWarning = string.Empty;
                            bool hasCreatedParameters = false;
                            // An empty created list is replaced by a " - " placeholder and the
                            // flag is set. The flag therefore means that nothing new was created,
                            // and in that case the confirmation dialog is skipped.
                            if (string.IsNullOrEmpty(createdParametersString))
                            {
                                createdParametersString += (" - " + "\n");
                                hasCreatedParameters = true;
                            }
                            messageWarning += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), createdParametersString);

                            bool ok = true;

                            // Any dialog result other than OK, including closing the box, counts
                            // as a cancel.
                            if (!string.IsNullOrEmpty(messageWarning) && !hasCreatedParameters && MessageBox.Show(messageWarning, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                            {
                                ok = false;
                            }

                            // On cancel the inner transaction is closed before the outer one, as
                            // Revit requires a sub transaction to end before its parent. Returning
                            // here also skips the column-width reset at the end.
                            if (!ok)
                            {
                                subTransaction.RollBack();
                                if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                {
                                    modelessTransaction.RollBack();
                                }
                                return;
                            }

                            // The sub transaction is committed here; the outer transaction this
                            // method owns is committed after the values below are written.
                            subTransaction.Commit();

                            // Holds each written column name once, and is passed to
                            // RefreshDataLIGHT so only those columns are reloaded.
                            List<string> refreshedParameters = new List<string>();

                            foreach (ElementDataRow elementDataRow in elementDataRowList)
                            {
                                foreach (DataColumn dataColumn in elementDataRow.dataRow.Table.Columns)
                                {
                                    if (!dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_GUID) && !dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_ID))
                                    {
                                        try
                                        {
                                            // The name is recorded before the lookup, so the
                                            // column is refreshed even if this element lacks the
                                            // parameter.
                                            if (!refreshedParameters.Contains(dataColumn.ColumnName)) refreshedParameters.Add(dataColumn.ColumnName);
                                            // Only existing parameters with String storage are
                                            // written; missing or differently typed ones are
                                            // skipped without notice.
                                            Autodesk.Revit.DB.Parameter parameter = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(elementDataRow.element, dataColumn.ColumnName);
                                            if (parameter != null && parameter.StorageType == StorageType.String)
                                            {
                                                // A DBNull cell gives "" through ToString, so empty
                                                // cells clear the parameter. Both branches store the
                                                // cell's string form.
                                                if (!string.IsNullOrEmpty(elementDataRow.dataRow[dataColumn].ToString()))
                                                {
                                                    parameter.Set(elementDataRow.dataRow[dataColumn].ToString());
                                                }
                                                else
                                                {
                                                    parameter.Set("");
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            // The outer transaction is committed only if this method started it
                            // and it is still open; in the modal case the caller's transaction is
                            // left untouched.
                            if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                modelessTransaction.Commit();
                            }
                            {
                                // The browser is updated only after the outer transaction is
                                // closed, and only with non-null elements.
                                List<Element> elementsForRefresh = new List<Element>();
                                foreach (ElementDataRow elementDataRow in elementDataRowList)
                                {
                                    if (elementDataRow != null && elementDataRow.element != null) elementsForRefresh.Add(elementDataRow.element);
                                }
                                // Each column is registered in the browser's parameter lists, with
                                // failures swallowed per column so one bad name does not stop the
                                // rest or the final refresh.
                                foreach (DataColumn dataColumn in elementDataRowList[0].dataRow.Table.Columns)
                                {
                                    if (!dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_GUID) && !dataColumn.ColumnName.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_ID))
                                    {
                                        try
                                        {
                                            _elementBrowser.AddToAllParametersIfNeeded(dataColumn.ColumnName, elementsForRefresh);
                                            _elementBrowser.AddToSelectedParameters(dataColumn.ColumnName);
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                }
                                try
                                {
                                    // Errors here are swallowed so they cannot reach the outer
                                    // catch, whose rollbacks would no longer apply after the
                                    // commit.
                                    _elementBrowser.RefreshDataLIGHT("", refreshedParameters, false, true, false);
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // On error, whichever transaction is still started is rolled back,
                            // inner first. An exception after the sub commit but before the outer
                            // commit rolls back the outer transaction and, with it, the parameter
                            // creation.
                            if (subTransaction != null && subTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                subTransaction.RollBack();
                            }
                            if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                modelessTransaction.RollBack();
                            }
                            MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        // The column widths are reset after both success and error, but not after
                        // a cancel, which returns earlier.
                        DgvUtils.SetAutoColumnWidths(_elementBrowser.bidBrowser.dataGridView, null, 25, false);
                        return;
                    }

                }
            }
            else
                MessageBox.Show(Ac.Mui.Localization.GetString("messageNoSelectedElementsInTable"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }


        /// <summary>
        /// Applies the values of one grid row to every selected element in the browser. Only
        /// visible cells are used, and only the ID column is excluded; GUID is not filtered here,
        /// unlike in the list overload.
        /// </summary>
        private void CreateSharedParametersForCCSS(DataGridViewRow dataGridViewRow)
        {

            // The targets come from the browser selection, not from the row, and an empty
            // selection only shows the no-selection message.
            List<Element> selectedElements = _elementBrowser.GetSelectedElements();
            if (selectedElements != null && selectedElements.Count > 0)
            {

                Autodesk.Revit.DB.CategorySet categorySet = new Autodesk.Revit.DB.CategorySet();

                foreach (Element element in selectedElements)
                    try
                    { if (element != null && element.Category != null && element.Category.AllowsBoundParameters && !categorySet.Contains(element.Category)) categorySet.Insert(element.Category); }
                    catch { }

                // As in the list overload, no allowing category or no open form means a silent
                // return.
                if (categorySet != null && categorySet.Size > 0)
                {
                    System.Windows.Forms.Form form = FormUtilities.GetFormOpen("MODIFY2_TEST");
                    if (form != null)
                    {
                        // The transaction ownership rules are the same as in the list overload:
                        // the modeless case opens and closes its own outer transaction.
                        Autodesk.Revit.DB.Transaction modelessTransaction = null;
                        if (!form.Modal)
                        {
                            modelessTransaction = new Autodesk.Revit.DB.Transaction(_document);
                            modelessTransaction.Start(ConfigAppDomain.GetComponentDisplayName());
                        }
                        SubTransaction subTransaction = new SubTransaction(_document);
                        subTransaction.Start();
                        try
                        {
                            Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition> newSharedParameters = new Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition>();
                            // Hidden columns are skipped, so only what the user can see becomes a
                            // parameter.
                            foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                            {
                                if (dataGridViewCell.OwningColumn.Visible && !dataGridViewCell.OwningColumn.Name.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_ID))
                                {
                                    // The same three code-and-description columns get false as the
                                    // fifth Definition argument, and every other visible column
                                    // gets true.
                                    if (dataGridViewCell.OwningColumn.Name.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSClassCodeAndDescription) || dataGridViewCell.OwningColumn.Name.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSSubClassCodeAndDescription) || dataGridViewCell.OwningColumn.Name.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSSpaceMainClassDescription))
                                    {
                                        newSharedParameters[dataGridViewCell.OwningColumn.Name] = new MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition(dataGridViewCell.OwningColumn.Name, SpecTypeId.String.Text,
                                                categorySet, Autodesk.Revit.DB.GroupTypeId.Data, false, false);
                                    }
                                    else
                                    {
                                        newSharedParameters[dataGridViewCell.OwningColumn.Name] = new MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition(dataGridViewCell.OwningColumn.Name, SpecTypeId.String.Text,
                                                categorySet, Autodesk.Revit.DB.GroupTypeId.Data, true, false);
                                    }
                                }
                            }
                            // Uses the same shared parameter file name and arguments as the list
                            // overload.
                            MilaTix.Revit.Extentions.Utilities.SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document, "C_S_P.txt", ConfigAppDomain.GetComponentDisplayName(), newSharedParameters, false, true, false, false, false, false);

                            string createdParametersString = MilaTix.Revit.Extentions.Utilities.SharedParameters.CreatedParameters;
                            string existingParametersString = MilaTix.Revit.Extentions.Utilities.SharedParameters.ExistingParameters;
                            string messageWarning = string.Empty;
                            bool hasCreatedParameters = false;
                            // The same placeholder and flag rule applies: no newly created
                            // parameters means no confirmation dialog.
                            if (string.IsNullOrEmpty(createdParametersString))
                            {
                                createdParametersString += (" - " + "\n");
                                hasCreatedParameters = true;
                            }
                            messageWarning += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), createdParametersString);

                            bool ok = true;

                            if (!string.IsNullOrEmpty(messageWarning) && !hasCreatedParameters && MessageBox.Show(messageWarning, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                            {
                                ok = false;
                            }

                            if (!ok)
                            {
                                // Cancel rolls back the inner transaction, then the outer one if
                                // this method started it, and returns before any value is written.
                                subTransaction.RollBack();
                                if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                {
                                    modelessTransaction.RollBack();
                                }
                                return;
                            }

                            subTransaction.Commit();

                            List<string> refreshedParameters = new List<string>();

                            // Every element receives identical values. For example, four elements
                            // and three visible cells give twelve lookups but only three names in
                            // refreshedParameters.
                            foreach (Element element in selectedElements)
                            {
                                foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                                {
                                    if (dataGridViewCell.OwningColumn.Visible && !dataGridViewCell.OwningColumn.Name.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_ID))
                                    {
                                        try
                                        {
                                            if (!refreshedParameters.Contains(dataGridViewCell.OwningColumn.Name)) refreshedParameters.Add(dataGridViewCell.OwningColumn.Name);
                                            Autodesk.Revit.DB.Parameter parameter = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(element, dataGridViewCell.OwningColumn.Name);
                                            if (parameter != null && parameter.StorageType == StorageType.String)
                                            {
                                                // A cell whose Value is null makes ToString throw,
                                                // and the empty catch then leaves that parameter
                                                // unchanged for this element. A DBNull value writes
                                                // "".
                                                if (!string.IsNullOrEmpty(dataGridViewCell.Value.ToString()))
                                                {
                                                    parameter.Set(dataGridViewCell.Value.ToString());
                                                }
                                                else
                                                {
                                                    parameter.Set("");
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            // The outer transaction is committed only when this method opened it
                            // and it is still started.
                            if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                modelessTransaction.Commit();
                            }
                            {
                                // Browser registration uses the same visible, non-ID cells as the
                                // writing loop, paired with the full selection.
                                foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                                {
                                    if (dataGridViewCell.OwningColumn.Visible && !dataGridViewCell.OwningColumn.Name.Equals(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_ID))
                                    {
                                        try
                                        {
                                            _elementBrowser.AddToAllParametersIfNeeded(dataGridViewCell.OwningColumn.Name, selectedElements);
                                            _elementBrowser.AddToSelectedParameters(dataGridViewCell.OwningColumn.Name);
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                }
                                try
                                {
                                    _elementBrowser.RefreshDataLIGHT("", refreshedParameters, false, true, false);
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Error handling matches the list overload: inner rollback, then outer
                            // rollback, then the message.
                            if (subTransaction != null && subTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                subTransaction.RollBack();
                            }
                            if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                modelessTransaction.RollBack();
                            }
                            MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        // The column widths are reset after success or error, but not after a
                        // cancel.
                        DgvUtils.SetAutoColumnWidths(_elementBrowser.bidBrowser.dataGridView, null, 25, false);
                        return;
                    }

                }
            }
            else
                MessageBox.Show(Ac.Mui.Localization.GetString("messageNoSelectedElementsInTable"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Each Click handler only defers its ClickTask to TaskExecutor.ExecuteTaskModalOrModless,
        /// which chooses how to run it, and passes an empty second argument.
        /// </summary>
        private void menuItemOmniClassClassification_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemOmniClassClassification_ClickTask(sender, e), "");
        }


        /// <summary>
        /// This is the hierarchical OmniClass mode: not flat, with a level title, writing the
        /// selected row codes as shared parameters.
        /// </summary>
        private void menuItemOmniClassClassification_ClickTask(object sender, EventArgs e)
        {
            InvokeClassificationForm(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.File_omniClassClassification,  Ac.Mui.Localization.GetString("menuItemOmniClassClassification"), false, Ac.Mui.Localization.GetString("globalCaptionOmniTitle"), true);
        }
        private void menuItemOmniClassClassificationFlat_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemOmniClassClassificationFlat_ClickTask(sender, e), "");
        }

        /// <summary>
        /// This is the flat OmniClass mode: no level title, writing the single chosen code into one
        /// grid parameter.
        /// </summary>
        private void menuItemOmniClassClassificationFlat_ClickTask(object sender, EventArgs e)
        {
            InvokeClassificationForm(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.File_omniClassClassification, Ac.Mui.Localization.GetString("menuItemOmniClassClassificationFlat"), true, "", false);
        }
        private void menuItemUniformatClassification_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemUniformatClassification_ClickTask(sender, e), "");
        }

        /// <summary>
        /// The hierarchical Uniformat mode uses the same settings as the OmniClass one, with the
        /// Uniformat file and title.
        /// </summary>
        private void menuItemUniformatClassification_ClickTask(object sender, EventArgs e)
        {
            InvokeClassificationForm(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.File_uniformatClassification, Ac.Mui.Localization.GetString("menuItemUniformatClassification"), false, Ac.Mui.Localization.GetString("globalCaptionUniTitle"), true);
        }
        private void menuItemUniformatClassificationFlat_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemUniformatClassificationFlat_ClickTask(sender, e), "");
        }

        /// <summary>
        /// The flat Uniformat mode uses the single-parameter path, like flat OmniClass.
        /// </summary>
        private void menuItemUniformatClassificationFlat_ClickTask(object sender, EventArgs e)
        {
            InvokeClassificationForm(MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.File_uniformatClassification, Ac.Mui.Localization.GetString("menuItemUniformatClassificationFlat"), true, "", false);
        }

        /// <summary>
        /// Shows the classification picker for fileName. When the dialog is confirmed, it either
        /// writes codeValue into one text parameter chosen through the grid, or creates one shared
        /// parameter per entry in SelectedRowCodes and writes those values to the selected
        /// elements.
        /// </summary>
        private void InvokeClassificationForm(string fileName, string formName, bool flat = true, string levelTitle = "", bool createSharedParameters = false)
        {
            try
            {
                // The distinct category names of the selection decide which category the picker
                // preselects.
                List<Element> selectedElements = _elementBrowser.GetSelectedElements();
                List<string> selectedElementCategoryNames = new List<string>();
                if (selectedElements != null)
                {
                    foreach (Element element in selectedElements)
                    {
                        // Null elements, missing categories and empty names are ignored, and each
                        // name is added once.
                        if (element != null && element.Category != null && !string.IsNullOrEmpty(element.Category.Name) && !selectedElementCategoryNames.Contains(element.Category.Name)) selectedElementCategoryNames.Add(element.Category.Name);
                    }
                }
                UniformatClassificationForm uniformatClassificationForm = new UniformatClassificationForm(_uiApp, _elementBrowser.BidLibraryLocation, fileName);
                uniformatClassificationForm.LevelTitleString = levelTitle;
                uniformatClassificationForm.Text = formName;
                uniformatClassificationForm.isFlat = flat;
                // The code column name is built from the first word of levelTitle, so a title "Foo
                // Bar" gives "Foo " followed by GlobalParameters.Column_Code. The flat modes pass
                // an empty title and never reach this.
                if (!flat)
                {
                    string column_code_prefix = levelTitle.Split(' ')[0];
                    uniformatClassificationForm.Column_Code = column_code_prefix + " " + MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.Column_Code;
                }

                // The picker preselects a single category only when exactly one distinct category
                // is selected. Two walls and a door give two names, so it stays on
                // All_CategoryName.
                uniformatClassificationForm.SelectedElementCategoryName = MilaTix.Revit.Extentions.UniformatClasificationReader.GlobalParameters.All_CategoryName;
                if (selectedElementCategoryNames != null && selectedElementCategoryNames.Count == 1)
                {
                    uniformatClassificationForm.SelectedElementCategoryName = selectedElementCategoryNames[0];
                }
                // Both modes require OK and a non-empty codeValue, even the shared path, which
                // writes values from SelectedRowCodes instead.
                if (uniformatClassificationForm.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(uniformatClassificationForm.codeValue))
                {
                    if (!createSharedParameters)
                    {
                        string parameterName = null;
                        List<Element> elements = null;
                        DataGridView dataGridView = _elementBrowser.bidBrowser.DataGridView;
                        bool onlyNew = false;
                        Category categorySelected = null;
                        // This helper fills the target parameter name, category, element list and
                        // onlyNew flag from the grid; a false result ends the method without
                        // changes.
                        if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out onlyNew, ref categorySelected, ref parameterName, ref elements, ref dataGridView, _uiApp.ActiveUIDocument.Document, Autodesk.Revit.DB.StorageType.String))
                        {
                            try
                            {
                                // The transaction caption uses the OmniClass menu string for both
                                // classification families. The finally block below always closes
                                // the transaction again.
                                StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemOmniClassClassification"));
                                if (onlyNew)
                                {
                                    // When onlyNew is set, the name comes from the text parameter
                                    // getter for the selected category instead of from the grid.
                                    parameterName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, categorySelected, "", Autodesk.Revit.DB.SpecTypeId.String.Text);
                                }
                                // Returning here still runs the finally block, so the modeless
                                // transaction is closed through CommitModelessTransaction.
                                if (string.IsNullOrWhiteSpace(parameterName)) return;

                                // An empty list expands to the selected elements of the category,
                                // and a single element expands to every element of that category.
                                // The checks run in sequence, so one selected element in the
                                // category also ends up as all of them.
                                if (elements.Count == 0) elements = _elementBrowser.GetSelectedElementsCategory(categorySelected.Id.IntOrLong());

                                if (elements.Count == 1) elements = _elementBrowser.GetAllElementsAsElementsForCategory(categorySelected.Id.IntOrLong());

                                foreach (Element element in elements)
                                {
                                    try
                                    {
                                        // Only parameters with String storage receive codeValue;
                                        // failures per element are swallowed.
                                        Autodesk.Revit.DB.Parameter parameter = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(element, parameterName);
                                        if (parameter != null && parameter.StorageType == StorageType.String)
                                        {
                                            parameter.Set(uniformatClassificationForm.codeValue);
                                        }
                                    }
                                    catch { }
                                }

                                // The target parameter is registered in the browser and refreshed
                                // by name, with no column list, unlike the shared path.
                                _elementBrowser.AddToAllParametersIfNeeded(parameterName, elements);
                                _elementBrowser.AddToSelectedParameters(parameterName);

                                _elementBrowser.RefreshDataLIGHT(parameterName, null, true, true, false);
                            }
                            catch { }
                            finally
                            {
                                // The commit in finally runs even when the empty catch above has
                                // swallowed an error partway through the loop.
                                CommitModelessTransaction(false);
                            }
                        }
                    }
                    else
                    {
                        // The selection is read again after the dialog closes, and it is these
                        // elements that receive the values.
                        List<Element> selectedElements_new = _elementBrowser.GetSelectedElements();
                        if (selectedElements_new != null && selectedElements_new.Count > 0)
                        {
                            Autodesk.Revit.DB.CategorySet categorySet = new Autodesk.Revit.DB.CategorySet();

                            // The binding categories combine the selection's categories with those
                            // the picker reports for the opened file, each kept once and only if
                            // it allows bound parameters.
                            foreach (Element element in selectedElements_new)
                                try
                                { if (element != null && element.Category != null && element.Category.AllowsBoundParameters && !categorySet.Contains(element.Category)) categorySet.Insert(element.Category); }
                                catch { }

                            if (uniformatClassificationForm.OpenedFileCategories != null && uniformatClassificationForm.OpenedFileCategories.Count > 0)
                            {
                                foreach (KeyValuePair<int, Autodesk.Revit.DB.Category> keyValuePair in uniformatClassificationForm.OpenedFileCategories)
                                    try
                                    {
                                        if (keyValuePair.Value != null && keyValuePair.Value.Id != null && keyValuePair.Value.AllowsBoundParameters && !categorySet.Contains(keyValuePair.Value)) categorySet.Insert(keyValuePair.Value);
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                            }
                            // Without a category or without any selected row code, this path ends
                            // silently, with no message.
                            if (categorySet != null && categorySet.Size > 0 && uniformatClassificationForm.SelectedRowCodes != null && uniformatClassificationForm.SelectedRowCodes.Count > 0)
                            {
                                // The form lookup and transaction ownership rules are the same as
                                // in the CCS overloads.
                                System.Windows.Forms.Form form = FormUtilities.GetFormOpen("MODIFY2_TEST");
                                if (form != null)
                                {
                                    Autodesk.Revit.DB.Transaction modelessTransaction = null;
                                    if (!form.Modal)
                                    {
                                        modelessTransaction = new Autodesk.Revit.DB.Transaction(_document);
                                        modelessTransaction.Start(ConfigAppDomain.GetComponentDisplayName());
                                    }
                                    SubTransaction subTransaction = new SubTransaction(_document);
                                    subTransaction.Start();
                                    try
                                    {
                                        Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition> newSharedParameters = new Dictionary<string, MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition>();
                                        // Each selected row code key becomes a parameter name, and
                                        // all of them get true as the fifth Definition argument.
                                        foreach (KeyValuePair<string, string> kvp in uniformatClassificationForm.SelectedRowCodes)
                                        {
                                            newSharedParameters[kvp.Key] = new MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition(kvp.Key, SpecTypeId.String.Text,
                                                categorySet, Autodesk.Revit.DB.GroupTypeId.Data, true, false);
                                        }
                                        MilaTix.Revit.Extentions.Utilities.SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document, "C_S_P.txt", ConfigAppDomain.GetComponentDisplayName(), newSharedParameters, false, true, false, false, false, false);

                                        string createdParametersString = MilaTix.Revit.Extentions.Utilities.SharedParameters.CreatedParameters;
                                        string existingParametersString = MilaTix.Revit.Extentions.Utilities.SharedParameters.ExistingParameters;
                                        string messageWarning = string.Empty;
                                        bool hasCreatedParameters = false;
                                        // The same placeholder and flag rule decides whether the
                                        // confirmation dialog appears.
                                        if (string.IsNullOrEmpty(createdParametersString))
                                        {
                                            createdParametersString += (" - " + "\n");
                                            hasCreatedParameters = true;
                                        }
                                        messageWarning += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), createdParametersString);

                                        bool ok = true;

                                        if (!string.IsNullOrEmpty(messageWarning) && !hasCreatedParameters && MessageBox.Show(messageWarning, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                                        {
                                            ok = false;
                                        }

                                        if (!ok)
                                        {
                                            // Cancel rolls back the inner transaction, then the
                                            // outer one if owned here, and leaves the method.
                                            subTransaction.RollBack();
                                            if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                            {
                                                modelessTransaction.RollBack();
                                            }
                                            return;
                                        }

                                        subTransaction.Commit();

                                        List<string> parameterNames = new List<string>();

                                        // Every selected element receives every key's value, and
                                        // an empty value writes "".
                                        foreach (Element element in selectedElements_new)
                                        {
                                            foreach (KeyValuePair<string, string> kvp in uniformatClassificationForm.SelectedRowCodes)
                                            {
                                                try
                                                {
                                                    if (!parameterNames.Contains(kvp.Key)) parameterNames.Add(kvp.Key);
                                                    Autodesk.Revit.DB.Parameter parameter = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(element, kvp.Key);
                                                    if (parameter != null && parameter.StorageType == StorageType.String)
                                                    {
                                                        if (!string.IsNullOrEmpty(kvp.Value))
                                                        {
                                                            parameter.Set(kvp.Value);
                                                        }
                                                        else
                                                        {
                                                            parameter.Set("");
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                        // The outer transaction is committed only when this method
                                        // opened it and it is still started.
                                        if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                        {
                                            modelessTransaction.Commit();
                                        }
                                        {
                                            // Each key is registered in the browser before the
                                            // refresh; unlike the CCS overloads, this path does
                                            // not reset column widths.
                                            foreach (KeyValuePair<string, string> kvp in uniformatClassificationForm.SelectedRowCodes)
                                            {
                                                try
                                                {
                                                    _elementBrowser.AddToAllParametersIfNeeded(kvp.Key, selectedElements_new);
                                                    _elementBrowser.AddToSelectedParameters(kvp.Key);
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                            try
                                            {
                                                _elementBrowser.RefreshDataLIGHT("", parameterNames, false, true, false);
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // On error the still-started transactions are rolled back
                                        // inner first, and the message is shown.
                                        if (subTransaction != null && subTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                        {
                                            subTransaction.RollBack();
                                        }
                                        if (!form.Modal && modelessTransaction != null && modelessTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                        {
                                            modelessTransaction.RollBack();
                                        }
                                        MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                }
                            }
                        }
                        else
                            MessageBox.Show(Ac.Mui.Localization.GetString("messageNoSelectedElementsInTable"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches anything not handled inside, such as failures while building or
                // showing the picker, and shows its message.
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Moves the copy-value item to directly after menuItemBefore, but only if the item is
        /// already in the menu. Removing it first makes the index ignore its old slot. For [A,
        /// Copy, B] with B as the anchor, removal gives [A, B], idx is 1 and 2 equals Count, so the
        /// result is [A, B, Copy].
        /// </summary>
        protected void AddCopyValueItemAfterItem(ToolStripMenuItem menuItemBefore)
        {
            if (GridContextMenu.Items.Contains(_elementBrowser.menuItemCopyValue))
            {
                GridContextMenu.Items.Remove(_elementBrowser.menuItemCopyValue);
                // If menuItemBefore is not in the menu, IndexOf returns -1, so the item goes to
                // index 0, or is appended if the menu is now empty.
                int idx = GridContextMenu.Items.IndexOf(menuItemBefore);
                if (idx + 1 != GridContextMenu.Items.Count)
                {
                    GridContextMenu.Items.Insert(idx + 1, _elementBrowser.menuItemCopyValue);
                }
                else
                {
                    GridContextMenu.Items.Add(_elementBrowser.menuItemCopyValue);
                }
            }
        }
        /// <summary>
        /// Moves the calculate-value item to directly after menuItemBefore by the same
        /// remove-then-insert rule as the copy item, including index 0 when the anchor is missing.
        /// </summary>
        protected void AddCalculateValueItemAfterItem(ToolStripMenuItem menuItemBefore)
        {
            if (GridContextMenu.Items.Contains(_elementBrowser.miCalculateValue))
            {
                GridContextMenu.Items.Remove(_elementBrowser.miCalculateValue);
                int idx = GridContextMenu.Items.IndexOf(menuItemBefore);
                if (idx + 1 != GridContextMenu.Items.Count)
                {
                    GridContextMenu.Items.Insert(idx + 1, _elementBrowser.miCalculateValue);
                }
                else
                {
                    GridContextMenu.Items.Add(_elementBrowser.miCalculateValue);
                }
            }
        }

        /// <summary>
        /// Inserts menuItemToAdd directly after menuItemAddAfter, or appends it when the anchor is
        /// last. It does nothing if the anchor is absent, and unlike the two methods above it does
        /// not remove menuItemToAdd first.
        /// </summary>
        protected void AddMenuItemAfterItem(ToolStripMenuItem menuItemToAdd, ToolStripMenuItem menuItemAddAfter)
        {
            if (GridContextMenu.Items.Contains(menuItemAddAfter))
            {
                int idx = GridContextMenu.Items.IndexOf(menuItemAddAfter);
                if (idx + 1 != GridContextMenu.Items.Count)
                {
                    GridContextMenu.Items.Insert(idx + 1, menuItemToAdd);
                }
                else
                {
                    GridContextMenu.Items.Add(menuItemToAdd);
                }
            }
        }

    }
}
