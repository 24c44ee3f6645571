/*
 * Builds and refreshes the grid view of element parameter data kept in BidDataHolder, and turns
 * toolbar clicks and cell edits into changes to that data and to the Revit model. GetTmpTable
 * defines a column layout from the holder's table, ViewGridRows fills it from the rows kept per
 * tree node and records each copy against its source row in _newOldRows, and ShowTmpTable binds
 * the result to dataGridView. Several button handlers first pass control to an assigned event and
 * return, using their built-in behaviour only when no handler is set. Most refresh methods follow
 * one order: store the filter and sort state, change the holder's data, rebuild the tree, restore
 * the state, then recolor, with performColoring cleared during the work and set again before
 * ColorCells. An inline edit passes through CellBeginEdit, CellValidating and CellValueChanged;
 * the last writes the value to the parameter inside a transaction and copies it back to the source
 * row.
 */
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using System.Data;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.Revit.Extentions.BIDGUI.Forms;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.BID;
using MilaTix.ElementUtils;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Revit.Extentions.Common;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Utilities;
using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : UserControl
    {
        /// <summary>
        /// Walks the tree depth first, children before the node itself, so rows of deeper nodes
        /// land in t ahead of their parent's own rows. For each node found in _treeRows, every
        /// source row is copied into a new row of t column by column using t's column names, so
        /// each column of t must also exist in the source row or the indexer throws.
        /// </summary>
        public virtual void ViewGridRows(System.Data.DataTable t, System.Windows.Forms.TreeNode node)
        {
            foreach (TreeNode subnode in node.Nodes)
            {
                ViewGridRows(t, subnode);
            }
            if (_treeRows.ContainsKey(node))
            {
                foreach (var old in _treeRows[node])
                {
                    // Reading the values of a deleted row throws, so such rows are skipped,
                    // together with detached rows that no longer belong to a table.
                    if ((old.RowState != System.Data.DataRowState.Deleted) && (old.RowState != System.Data.DataRowState.Detached))
                    {
                        System.Data.DataRow newRow = t.NewRow();
                        foreach (System.Data.DataColumn c in t.Columns)
                        {
                            newRow[c.ColumnName] = old[c.ColumnName];
                        }
                        // This mapping lets UpdateBoundedTableRowValue find the source row behind
                        // a grid row and write an edited value back into it.
                        _newOldRows.Add(newRow, old);
                        t.Rows.Add(newRow);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an empty table whose columns copy name and data type from BidDataHolder.DT, in
        /// four passes: grouping fields, selected parameters, hidden columns, then additional
        /// visible columns. Each pass skips names missing from DT and names already added, so a
        /// name in several lists keeps the position and read-only flag of its first pass. Grouping
        /// and hidden columns are read-only; parameter and additional visible columns stay
        /// editable. Example: grouping on Level with parameters Level and Mark gives Level
        /// (read-only) followed by Mark.
        /// </summary>
        public virtual System.Data.DataTable GetTmpTable()
        {
            System.Data.DataTable table = new System.Data.DataTable();

            if (!CollectionUtils.IsNullOrEmpty(_groupFields))
            {
                foreach (string field in _groupFields)
                {
                    if (BidDataHolder.DT.Columns.Contains(field) && !table.Columns.Contains(field))
                    {
                        table.Columns.Add(field, BidDataHolder.DT.Columns[field].DataType).ReadOnly = true;
                    }
                }
            }

            if (!CollectionUtils.IsNullOrEmpty(BidDataHolder.SelectedParameters))
            {
                foreach (ParameterInfo pI in BidDataHolder.SelectedParameters)
                {
                    // Each parameter is handled on its own inside the try; if _groupFields is
                    // null, its Contains call throws and the empty catch skips that parameter, so
                    // no parameter columns are added in that case.
                    try
                    {
                        if (!_groupFields.Contains(pI.Name) &&
                            BidDataHolder.DT.Columns.Contains(pI.Name, true) &&
                            !table.Columns.Contains(pI.Name, true))
                        {
                            table.Columns.Add(pI.Name, BidDataHolder.DT.Columns[pI.Name].DataType);
                        }
                    }
                    catch { }
                }
            }

            if (!CollectionUtils.IsNullOrEmpty(BidDataHolder.HiddenColumns))
            {
                foreach (string field in BidDataHolder.HiddenColumns)
                {
                    if (BidDataHolder.DT.Columns.Contains(field) && !table.Columns.Contains(field))
                    {
                        table.Columns.Add(field, BidDataHolder.DT.Columns[field].DataType).ReadOnly = true;
                    }
                }
            }

            if (!CollectionUtils.IsNullOrEmpty(BidDataHolder.AdditionalVisibleColumns))
            {
                foreach (string field in BidDataHolder.AdditionalVisibleColumns)
                {
                    if (BidDataHolder.DT.Columns.Contains(field) && !table.Columns.Contains(field))
                    {
                        table.Columns.Add(field, BidDataHolder.DT.Columns[field].DataType);
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Clearing DataSource unbinds the previous table before the new one is bound, with a
        /// forced garbage collection run between the two steps. After binding, tooltips are applied
        /// when ParameterData exists, DataSourceChanged listeners receive the grid as sender, and
        /// cells are recolored for the new rows.
        /// </summary>
        public virtual void ShowTmpTable(System.Data.DataTable t)
        {
            dataGridView.DataSource = null;

            GC.Collect();

            dataGridView.DataSource = t;

            if (ParameterData != null)
            {
                ParameterData.SetToolTips(ref dataGridView);
            }

            DataSourceChanged?.Invoke(dataGridView, new EventArgs());

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// When SelectCategoriesClick has a handler it fully replaces the built-in dialog.
        /// Otherwise the dialog opens with the holder's current and predefined categories and its
        /// multi-select setting; only a confirmed, non-empty selection that yields at least one
        /// element reloads the control, so cancelling, or picking categories with no elements,
        /// leaves the data as it was.
        /// </summary>
        public virtual void buttonSelectCategories_Click(object sender, EventArgs e)
        {
            if (this.SelectCategoriesClick != null)
            {
                SelectCategoriesClick(sender, e);
                return;
            }

            ModifyElementsCategories categorySelector = new ModifyElementsCategories(this.BidDataHolder.DocumentHolder);
            categorySelector.PreselectedCategories = this.BidDataHolder.Categories;
            categorySelector.CategoryIds = this.BidDataHolder.PredefinedCategories;
            categorySelector.MultiSelect = this.BidDataHolder.CategoryMultiSelect;
            if (categorySelector.PromptSelectCategoryWithCategoryGroupingTabs()
                && categorySelector.SelectedCategories != null
                && categorySelector.SelectedCategories.Count>0)
            {
                List<ElementInfoCS> allDocsElementInfosCs = this.BidDataHolder.ExtractElemenentByCategories(categorySelector.SelectedCategories);
                if (allDocsElementInfosCs != null && allDocsElementInfosCs.Count > 0)
                {
                    RefreshBidControllWithData(categorySelector.SelectedCategories, allDocsElementInfosCs);

                    // In modeless mode the chosen categories are also passed to the modeless
                    // update trigger, run through TaskExecutor in ModelessDomainName.
                    if (IsModeless)
                    {
                        TaskExecutor.ExecuteTaskModalOrModless(() =>
                        {
                            UpdateTriggers.BidDataFormModlessTriger.UpdateTriggerCategoriesHandler(this.DocumentHolder.UiApp.Application.ActiveAddInId, this.DocumentHolder.CurrentProjectDocument, categorySelector.SelectedCategories);
                        }, ModelessDomainName);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the holder's categories and elements and rebuilds everything derived from them;
        /// a null or empty element list does nothing, so the old data stays. The sequence is: clear
        /// the old collections, assign the new ones, reinitialise the content controllers, fill the
        /// table with BuildTable, retitle the form, rebuild the tree, reapply sort and filter, and
        /// hide commands.
        /// </summary>
        public virtual void RefreshBidControllWithData(List<Category> categories, List<ElementInfoCS> allDocsElementInfosCs)
        {
            if (allDocsElementInfosCs != null && allDocsElementInfosCs.Count > 0)
            {
                this.BidDataHolder.ClearOutCategoriesAndElementCollections();
                this.BidDataHolder.ClearOutParametersCollections();

                this.BidDataHolder.Categories = categories;
                this.BidDataHolder.AllElements = allDocsElementInfosCs;

                // The first two flags keep color and formula handling only if those controllers
                // already existed; the remaining arguments are false and empty strings.
                this.InitializeContentControllers(this.BidDataHolder.ScheduleColorController != null,
                    this.FormMultiConfigurationController != null && this.FormMultiConfigurationController._formulasController != null,
                    false, "", "", "");

                this.BidDataHolder.BuildTable(false, true);

                this.SetFormNameByCategories();

                this.UpdateTree();

                if (FormMultiConfigurationController != null)
                {
                    this.FormMultiConfigurationController.SetSortFilter();
                }

                if (this.CommandsController != null)
                {
                    this.CommandsController.HideCommands();
                }
            }
        }

        /// <summary>
        /// Keeps the caption as a base title plus, for exactly one category, " - " and that
        /// category's name; text before the first " - " counts as the base. Example: "Data - Walls"
        /// with the single category Doors becomes "Data - Doors", with two categories becomes
        /// "Data", and "Data" with one category Walls becomes "Data - Walls". A base that itself
        /// contains " - " is cut there. A missing parent form or null Categories throws and the
        /// catch leaves the caption unchanged.
        /// </summary>
        public void SetFormNameByCategories()
        {
            try
            {
                int index = this.FindForm().Text.IndexOf(" - ");
                if (index != -1)
                {
                    if (BidDataHolder.Categories.Count == 1)
                    {
                        this.FindForm().Text = this.FindForm().Text.Substring(0, index) + " - " + BidDataHolder.Categories[0].Name;
                    }
                    else
                    {
                        this.FindForm().Text = this.FindForm().Text.Substring(0, index);
                    }
                }
                else
                {
                    if (BidDataHolder.Categories.Count == 1)
                    {
                        this.FindForm().Text += " - " + BidDataHolder.Categories[0].Name;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Without a SelectParametersClick handler, opens a dialog listing all, common and
        /// currently selected parameters, with key presses in its available grid routed to
        /// DgvUtils.DataGridView_SetCurrentCell using Description as key field. On OK the selection
        /// is saved through FormContentController and then assigned to the holder. If
        /// AfterSelectParameters is set it takes over from there with null arguments; otherwise
        /// missing values are added and the tree is rebuilt.
        /// </summary>
        private void buttonSelectParameters_Click(object sender, EventArgs e)
        {
            if (SelectParametersClick != null)
            {
                this.SelectParametersClick(sender, e);
                return;
            }

            SelectElementsForm f = new SelectElementsForm(this.BidDataHolder.AllParameters,
                this.BidDataHolder.CommonParameters, this.BidDataHolder.SelectedParameters);
            f.ColorParameterCellsByType = true;
            f.Text = Localization.GetString("buttonSelectParameters");
            DgvUtils myDgvUtility = new DgvUtils();
            myDgvUtility.KeyFieldName = "Description";
            f.dgAvailable.KeyPress += new KeyPressEventHandler(myDgvUtility.DataGridView_SetCurrentCell);

            f.ShowDialog();

            if (f.DialogResult == DialogResult.OK)
            {
                this.FormContentController.SaveSelectedParameters(f.SelectedParameters);
                this.BidDataHolder.SelectedParameters = f.SelectedParameters;

                if (this.AfterSelectParameters != null)
                {
                    AfterSelectParameters(null, null);
                    return;
                }

                // The visible elements and UI state are stored before UpdateTree and restored
                // after it, so the user's filter and sort choices are reapplied to the rebuilt
                // tree.
                this.FilterAndSortControl.TemporaryStoreVisibleElements();
                this.FilterAndSortControl.CollectUiData();

                this.BidDataHolder.AddMissingValues();
                this.UpdateTree();
                this.FilterAndSortControl.TemporaryRestoreSeenElements();
                this.FilterAndSortControl.SetUiData();
            }
        }

        /// <summary>
        /// Reloads the saved parameter selection from FormContentController and rebuilds the tree;
        /// does nothing without a content controller, and any exception is ignored.
        /// </summary>
        public void RefreshBIDDataByReloadingSelectedParametersAndGrouping()
        {
            try
            {
                if (this.FormContentController != null)
                {
                    this.BidDataHolder.SelectedParameters = this.FormContentController.LoadSelectedParameters();
                    this.UpdateTree();
                }
            }
            catch { }
        }

        /// <summary>
        /// Clears the element row filter by assigning an empty list rather than null, then rebuilds
        /// the tree with it; does nothing without FilterAndSortControl.
        /// </summary>
        public void ResetInternalRowFilter()
        {
            try
            {
                if (this.FilterAndSortControl != null)
                {
                    this.FilterAndSortControl.RowFilterForElements = new List<KeyValue>();
                    this.UpdateTree();
                }
            }
            catch { }
        }

        /// <summary>
        /// Unless DrawTableClick takes over, the table drawing dialog runs through TaskExecutor in
        /// ModelessDomainName.
        /// </summary>
        private void buttonDrawTable_Click(object sender, EventArgs e)
        {
            if (this.DrawTableClick != null)
            {
                this.DrawTableClick(sender, e);
                return;
            }

            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.buttonDrawTableTask_Click();
            }, this.ModelessDomainName);
        }

        /// <summary>
        /// The control counts as modeless when its form exists and is not shown modally, and this
        /// result is passed to the dialog as initTransaction4Modless. AllowUserToAddRows is
        /// switched off first, which removes the empty new-row line before the grid is handed to
        /// the dialog; it is not switched back here. The task executor argument is passed as null.
        /// </summary>
        private void buttonDrawTableTask_Click()
        {
            bool isModeless = false;
            System.Windows.Forms.Form form = this.FindForm();
            if (form != null && !form.Modal)
            {
                isModeless = true;
            }

            Action<Action> immediateTaskExecutor = null;

            this.dataGridView.AllowUserToAddRows = false;
            new DrawDataTable.TableDataFormatForm(this.dataGridView, this.BidDataHolder.DocumentHolder.UiApp, immediateTaskExecutor) { initTransaction4Modless = isModeless }.ShowDialog();
        }

        /// <summary>
        /// Without an Export2ExcelClick handler, exports only when the grid has a data source; the
        /// data is read from dataGridView itself through BidDataUtils.GetDataForExcel, and any
        /// exception during export is ignored.
        /// </summary>
        public virtual void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            if (this.Export2ExcelClick != null)
            {
                this.Export2ExcelClick(sender, e);
                return;
            }

            if (this.dataGridView != null && this.dataGridView.DataSource != null)
            {
                try
                {
                    var list2Export = BidDataUtils.GetDataForExcel(this.dataGridView);
                    Revit.ExcelReader.ExcelExportImport.Export.ExportToExcel(list2Export);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// BeforeConfigure is raised first and does not stop the built-in path. The sender must be
        /// a Button, since its Text is passed to InvokeGroupingSelection; another sender type makes
        /// the cast null and the Text access throws. Only a confirmed grouping rebuilds the tree,
        /// and AfterConfigure is raised before the stored UI data is reapplied.
        /// </summary>
        public virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            if (this.ConfigureGroupingClick != null)
            {
                this.ConfigureGroupingClick(sender, e);
                return;
            }

            if (this.BeforeConfigure != null)
            {
                BeforeConfigure(sender, e);
            }

            if (this.FormContentController.InvokeGroupingSelection((sender as Button).Text))
            {
                this.FilterAndSortControl.CollectUiData();
                this.FilterAndSortControl.TemporaryStoreVisibleElements();
                this.UpdateTree();
                this.FilterAndSortControl.TemporaryRestoreSeenElements();
                if (this.AfterConfigure != null)
                {
                    AfterConfigure(sender, e);
                }
                this.FilterAndSortControl.SetUiData();
            }
        }

        /// <summary>
        /// OK, refresh and cancel only forward to their events; with no handler assigned a click
        /// does nothing.
        /// </summary>
        public void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.OKClick != null)
            {
                this.OKClick(sender, e);
            }
        }

        public void buttonRefreshClick(object sender, EventArgs e)
        {
            if (this.RefreshClick != null)
            {
                this.RefreshClick(sender, e);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (this.CancelClick != null)
            {
                this.CancelClick(sender, e);
            }
        }

        /// <summary>
        /// Row additions and removals both go to dgvRowsChanged, which raises RowCountChanged and
        /// updates the count label.
        /// </summary>
        private void dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            this.dgvRowsChanged(sender, e);
        }

        private void dataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            this.dgvRowsChanged(sender, e);
        }

        /// <summary>
        /// Uses the singular caption for exactly one row and the formatted plural caption
        /// otherwise, so 5 rows give the plural text filled with 5 and 0 rows the plural with 0.
        /// Rows.Count includes the grid's new-row line while AllowUserToAddRows is on.
        /// </summary>
        private void dgvRowsChanged(object sender, EventArgs e)
        {
            if (this.RowCountChanged != null)
            {
                this.RowCountChanged(sender, e);
            }

            if (this.dataGridView.Rows != null)
            {
                this.labelSelectedItems.Text = this.dataGridView.Rows.Count == 1 ? Localization.GetString("globalCaptionSelected1Item") :
                    string.Format(Localization.GetString("globalCaptionSelectedItems"), this.dataGridView.Rows.Count);
            }
            else
            {
                labelSelectedItems.Text = string.Format(Localization.GetString("globalCaptionSelectedItems"), 0);
            }
        }

        /// <summary>
        /// Nosaka, vai kolonnā ar dotajam tekstam ir šādi nosaukt parametri - tie tiek pievienoti selecteparameters un pievienoti visiem kolonnā vērtībām. Ļauj pievienot arī parametrus, kuri tiek aprēķināti - un  piem. ir tikuši pievienoti ar pievienotajām formulām gadījumā, ka parametrs nav ierakstīts selectedparameters
        /// </summary>
        public bool AddToSelectedAndAllParametersIfNotExist(string parameterName, List<Element> elements)
        {
            // Returns true only when a parameter was newly added to the selection, and in that
            // case the new selection is also saved. A null result from AddToAllParametersIfNeeded
            // leaves everything unchanged and returns false.
            bool selectedParametersChanged = false;

            ParameterInfo newValue = this.BidDataHolder.AddToAllParametersIfNeeded(parameterName, elements);
            if (newValue != null)
            {
                if (this.BidDataHolder.AddToSelectedParameters(newValue))
                {
                    this.FormContentController.SaveSelectedParameters(this.BidDataHolder.SelectedParameters);
                    selectedParametersChanged = true;
                }
            }
            return selectedParametersChanged;
        }

        /// <summary>
        /// Nosaka, vai kolonnā ar dotajam tekstam ir šādi nosaukt parametri - tie tiek pievienoti selecteparameters un pievienoti visiem kolonnā vērtībām. Ļauj pievienot arī parametrus, kuri tiek aprēķināti - un  piem. ir tikuši pievienoti ar pievienotajām formulām gadījumā, ka parametrs nav ierakstīts selectedparameters
        /// </summary>
        public bool AddToSelectedAndAllParametersIfNotExist(ParameterInfo pI)
        {
            // A null argument returns false; otherwise the parameter is added to all parameters if
            // needed, and saving happens only when AddToSelectedParameters reports that the
            // selection changed.
            bool selectedParametersChanged = false;

            if (pI is not null)
            {

                this.BidDataHolder.AddToAllParametersIfNeeded(pI);
                if (this.BidDataHolder.AddToSelectedParameters(pI))
                {
                    this.FormContentController.SaveSelectedParameters(this.BidDataHolder.SelectedParameters);
                    selectedParametersChanged = true;
                }
            }
            return selectedParametersChanged;
        }

        /// <summary>
        /// Extracts elements again for the current categories and rebuilds through the list-taking
        /// overload, so an empty extraction leaves the old data. Formulas are recalculated
        /// afterwards when RecalculateAvailable allows it. CollectUiData runs before and SetUiData
        /// after, so filter and sort settings are reapplied; coloring stays suspended throughout
        /// and ColorCells runs once at the end even if an exception was swallowed.
        /// </summary>
        public void RefreshBidControllWithData()
        {
            this.performColoring = false;

            try
            {
                this.FilterAndSortControl.CollectUiData();

                //Elementi nezūd no datu tabulas, bet iegūstam aktualo value, kas pēc refresh var mainīties
                this.RefreshBidControllWithData(this.BidDataHolder.Categories, this.BidDataHolder.ExtractElemenentByCategories(this.BidDataHolder.Categories));

                // Recalculation goes through TaskExecutor in ModelessDomainName, like the other
                // model-facing tasks here.
                if (this.RecalculateAvailable())
                {
                    TaskExecutor.ExecuteTaskModalOrModless(() =>
                    {
                        this.RecalculateAllFormulas();
                    }, this.ModelessDomainName);
                }

                this.FilterAndSortControl.SetUiData();
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// Rereads the named parameters of the given elements into the holder's table without
        /// rebuilding the tree, after purging rows of removed items. The destroyed-element check
        /// takes the list by ref and the list is tested for null and empty afterwards, so a caller
        /// sees the checked list; UpdateBoundedTableRowValue relies on this to learn whether its
        /// element still exists.
        /// </summary>
        public void RefreshDataTable(ref List<Element> proceedElements, List<string> proceedParameterNames)
        {
            this.performColoring = false;

            try
            {
                if (proceedElements != null && proceedElements.Count > 0 && proceedParameterNames != null && proceedElements.Count > 0)
                {
                    this.BidDataHolder.CheckTableForRemovedItems();

                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);
                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        this.BidDataHolder.RefillValues(proceedElements, proceedParameterNames);
                    }
                }
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// Purges removed items, drops destroyed elements from the list, refills values, then
        /// rebuilds the tree with the stored filter state; coloring is suspended until the end.
        /// </summary>
        public void RefreshDataLIGHT(List<Element> proceedElements, List<string> proceedParameterNames, bool addedNewParameter = false)
        {
            this.performColoring = false;

            try
            {
                if (proceedElements != null && proceedElements.Count > 0 && proceedParameterNames != null && proceedElements.Count > 0)
                {
                    this.FilterAndSortControl.TemporaryStoreVisibleElements();
                    this.FilterAndSortControl.CollectUiData();

                    this.BidDataHolder.CheckTableForRemovedItems();

                    // After this check the list may be null or empty; then no refill happens, but
                    // the tree is still rebuilt below.
                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);
                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        bool containsTypeParametersInProceedParameters = ParameterUtilsAc.ContainsTypeParameter(proceedParameterNames, proceedElements);
                        // All elements are refilled when a new parameter was added, when any name
                        // is a type parameter, or when the list is as long as AllElements.
                        // Example: a type parameter edited on 1 of 200 elements refills all 200,
                        // while an instance parameter on that same 1 element refills just that
                        // one.
                        if (addedNewParameter || containsTypeParametersInProceedParameters || proceedElements.Count == BidDataHolder.AllElements.Count)
                        {
                            this.BidDataHolder.RefillAllElementsValues(proceedParameterNames);
                        }
                        else
                        {
                            this.BidDataHolder.RefillValues(proceedElements, proceedParameterNames);
                        }
                    }

                    this.UpdateTree();
                    this.FilterAndSortControl.TemporaryRestoreSeenElements();
                    this.FilterAndSortControl.SetUiData();
                }
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// Refreshes element info for the given elements and rebuilds the tree with the filter
        /// state kept; unlike the other light refreshes it neither purges removed items nor checks
        /// for destroyed elements.
        /// </summary>
        public void RefreshElementInfoCS(List<Element> proceedElements)
        {
            this.performColoring = false;

            try
            {
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    this.FilterAndSortControl.TemporaryStoreVisibleElements();
                    this.FilterAndSortControl.CollectUiData();

                    this.BidDataHolder.RefillElementInfosValues(proceedElements);

                    this.UpdateTree();
                    this.FilterAndSortControl.TemporaryRestoreSeenElements();
                    this.FilterAndSortControl.SetUiData();
                }
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// The element list only gates the work: a null or empty list does nothing, otherwise the
        /// list is not read and removed items are purged from the whole table before the tree is
        /// rebuilt. Visible elements are not stored or restored here.
        /// </summary>
        public void CheckBidDataElementsForClean(List<Element> proceedElements)
        {
            this.performColoring = false;

            try
            {
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    this.FilterAndSortControl.CollectUiData();

                    this.BidDataHolder.CheckTableForRemovedItems();

                    this.UpdateTree();
                    this.FilterAndSortControl.SetUiData();
                }
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// Follows the same sequence as RefreshDataLIGHT but refreshes element info and saved
        /// parameter values for the surviving elements; the tree is rebuilt even when every element
        /// turned out destroyed.
        /// </summary>
        public void RefreshDataLightByUpdatingInfoAndSavedParameters(List<Element> proceedElements)
        {
            this.performColoring = false;

            try
            {
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    this.FilterAndSortControl.TemporaryStoreVisibleElements();
                    this.FilterAndSortControl.CollectUiData();

                    this.BidDataHolder.CheckTableForRemovedItems();

                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);
                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        this.BidDataHolder.RefillElementInfosAndSelectedParametersValues(proceedElements);
                    }

                    this.UpdateTree();
                    this.FilterAndSortControl.TemporaryRestoreSeenElements();
                    this.FilterAndSortControl.SetUiData();
                }
            }
            catch { }

            //Krāsoju šūnas.
            this.performColoring = true;
            this.ColorCells();
        }

        /// <summary>
        /// Updates values in place without UpdateTree: both the table bound to the grid and the
        /// holder's own table are purged and refilled. Read-only columns of the bound table are
        /// unlocked for the refill and relocked in the finally block, so a failing refill still
        /// relocks them. If the grid's source is neither a DataTable nor a DataView, dt is null,
        /// the first column access throws and the outer catch ignores it.
        /// </summary>
        public void RefreshDataLightByUpdatingInfoAndSavedParametersWithoutRefreshigTree(List<Element> proceedElements)
        {
            this.performColoring = false;

            try
            {
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    // The grid may be bound directly to a DataTable or to a DataView over one;
                    // either way dt ends up as the underlying table.
                    System.Data.DataTable dt = dataGridView.DataSource as System.Data.DataTable;
                    if (dt == null && dataGridView.DataSource is System.Data.DataView)
                    {
                        dt = (dataGridView.DataSource as System.Data.DataView).Table;
                    }

                    // Holds exactly the columns unlocked here, so only those are made read-only
                    // again afterwards.
                    HashSet<string> ChangedReadonlysTest = new HashSet<string>();
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (col.ReadOnly)
                        {
                            col.ReadOnly = false;
                            ChangedReadonlysTest.Add(col.ColumnName);
                        }
                    }
                    try
                    {

                    // Each step runs on the bound table dt first and then on the holder's table,
                    // since the table bound by ShowTmpTable holds copies made by ViewGridRows
                    // rather than the holder's rows.
                    this.BidDataHolder.CheckTableForRemovedItems(dt);
                    this.BidDataHolder.CheckTableForRemovedItems();

                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);
                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        this.BidDataHolder.RefillElementInfosAndSelectedParametersValues(proceedElements, dt);
                        this.BidDataHolder.RefillElementInfosAndSelectedParametersValues(proceedElements);
                    }
                    }
                    finally
                    {
                    if (ChangedReadonlysTest != null && ChangedReadonlysTest.Count > 0)
                    {
                        foreach (string str in ChangedReadonlysTest)
                        {
                            dt.Columns[str].ReadOnly = true;
                        }
                    }
                    }
                }
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// Refreshes element info, saved parameter values and additional data for every row,
        /// keeping the filter state around the tree rebuild; the refill is skipped when the
        /// holder's table is missing or has no rows, but the tree is still rebuilt.
        /// </summary>
        public void RefreshAllDataByUpdatingInfoAndSavedParametersWithAdditionalData()
        {
            this.performColoring = false;

            try
            {
                this.FilterAndSortControl.TemporaryStoreVisibleElements();
                this.FilterAndSortControl.CollectUiData();

                this.BidDataHolder.CheckTableForRemovedItems();

                if (this.BidDataHolder.DT != null && this.BidDataHolder.DT.Rows != null && this.BidDataHolder.DT.Rows.Count > 0)
                {
                    this.BidDataHolder.RefillAllElementInfosAndSelectedParametersValuesWithAdditionalData();
                }

                this.UpdateTree();
                this.FilterAndSortControl.TemporaryRestoreSeenElements();
                this.FilterAndSortControl.SetUiData();
            }
            catch { }

            //Krāsoju šūnas.
            this.performColoring = true;
            this.ColorCells();
        }

        /// <summary>
        /// Same sequence as RefreshAllDataByUpdatingInfoAndSavedParametersWithAdditionalData,
        /// without the additional data.
        /// </summary>
        public void RefreshAllDataByUpdatingInfoAndSavedParameters()
        {
            this.performColoring = false;

            try
            {
                this.FilterAndSortControl.TemporaryStoreVisibleElements();
                this.FilterAndSortControl.CollectUiData();

                this.BidDataHolder.CheckTableForRemovedItems();

                if (this.BidDataHolder.DT != null && this.BidDataHolder.DT.Rows != null && this.BidDataHolder.DT.Rows.Count > 0)
                {
                    this.BidDataHolder.RefillAllElementInfosAndSelectedParametersValues();
                }

                this.UpdateTree();
                this.FilterAndSortControl.TemporaryRestoreSeenElements();
                this.FilterAndSortControl.SetUiData();
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// Purges removed items from the holder's table and rebuilds the tree with the filter state
        /// kept; UpdateBoundedTableRowValue calls it when the edited element no longer exists.
        /// </summary>
        public void RefreshTreeByEliminatingDestryedElementsInMainTable()
        {
            this.performColoring = false;

            try
            {
                this.FilterAndSortControl.TemporaryStoreVisibleElements();
                this.FilterAndSortControl.CollectUiData();

                this.BidDataHolder.CheckTableForRemovedItems();

                this.UpdateTree();

                this.FilterAndSortControl.TemporaryRestoreSeenElements();
                this.FilterAndSortControl.SetUiData();
            }
            catch { }

            this.performColoring = true;

            //Krāsoju šūnas.
            this.ColorCells();
        }

        /// <summary>
        /// Tiek noteikts, vai elements pieder pie kategorijas vai savukārt to klasei, kuru pēc tam paņem no bim datiem
        /// </summary>
        public List<Category> ExtractAvailableCategoriesFromElements(List<Element> elements)
        {
            // With exactly one current category that list is returned as is and the elements are
            // not examined; otherwise the categories are derived from the elements.
            if (BidDataHolder.Categories.Count == 1)
            {
                return this.BidDataHolder.Categories;
            }
            else
            {
                return CategoryUtils.ExtractAvailableCategoriesFromElements(elements);
            }
        }

        /// <summary>
        /// Starts the change-value command only for a double-click on an editable column when that
        /// command is registered, the selection resolves to exactly one element, and the column's
        /// parameter is writable and stores an ElementId. These are cells CellBeginEdit refuses to
        /// edit inline, so the command is their editing path. The menu handler receives null event
        /// arguments.
        /// </summary>
        protected virtual void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.dataGridView.SelectedCells.Count > 0 && !this.dataGridView.SelectedCells[0].OwningColumn.ReadOnly && this.CommandsController != null && this.CommandsController._commandManager.Commands.ContainsKey(MilaTix.BimTreeCore.GlobalConstants.menuItemChangeValue))
            {
                var elementsAndParameters = BidDataUtils.GetSelectedElementsAndReadParameters(this.dataGridView);
                if (elementsAndParameters != null && elementsAndParameters.Count == 1)
                {
                    ParameterInfo pI = elementsAndParameters[0].GetParameterFromList(this.dataGridView.SelectedCells[0].OwningColumn.Name, StorageType.None);
                    if (pI != null && !pI.IsReadOnly && pI.StorageType == StorageType.ElementId)
                    {
                        this.menuItemChangeValue_Click(sender, null);
                    }
                }
            }
        }

        /// <summary>
        /// For a selection resolving to one element, editing is cancelled when the element comes
        /// from a linked document, or when its parameter for this column stores an ElementId or is
        /// read-only; a parameter that is not found does not cancel. For any other count, a
        /// read-only column cancels. Only an edit that stays open raises CellBeginEdit and sets
        /// AllowCellValueChanged, which enables the validating and value-changed handling for this
        /// edit.
        /// </summary>
        protected virtual void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (this.dataGridView.SelectedCells.Count > 0)
            {
                var elementsAndParameters = BidDataUtils.GetSelectedElementsAndReadParameters(this.dataGridView);
                if (elementsAndParameters != null && elementsAndParameters.Count == 1)
                {
                    // Elements of a linked document cannot be changed from the current document,
                    // so their cells are locked.
                    if (DocumentUtils.IsElementLinked(elementsAndParameters[0].Element, this.DocumentHolder.CurrentProjectDocument))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        ParameterInfo pI = elementsAndParameters[0].GetParameterFromList(this.dataGridView.SelectedCells[0].OwningColumn.Name, StorageType.None);
                        if (pI != null)
                        {
                            if (pI.StorageType == StorageType.ElementId || pI.IsReadOnly)
                            {
                                e.Cancel = true;
                            }
                        }
                    }
                }
                else if (this.dataGridView.SelectedCells[0].OwningColumn.ReadOnly)
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
            {
                if (this.CellBeginEdit != null)
                {
                    this.CellBeginEdit(sender, e);
                }

                this.AllowCellValueChanged = true;
            }
        }

        /// <summary>
        /// Checks only Double parameters of a single element: the text passes if DoubleUtilities
        /// parses it as a number, or else if MyUnit converts it from display form to the internal
        /// value using the document's units and the parameter's data type. Text failing both
        /// cancels, keeping the cell in edit mode, as does any exception. Empty or whitespace text
        /// and other storage types are not checked.
        /// </summary>
        protected virtual void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (this.AllowCellValueChanged)
            {
                try
                {
                    if (e.FormattedValue != null && !string.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                    {
                        var elementsAndParameters = BidDataUtils.GetSelectedElementsAndReadParameters(this.dataGridView);

                        if (elementsAndParameters != null && elementsAndParameters.Count == 1)
                        {
                            // The column name is used as the parameter name, so grid columns must
                            // be named after their parameters.
                            string parameterName = dataGridView.Columns[e.ColumnIndex].Name;
                            ParameterInfo pI = elementsAndParameters[0].GetParameterFromList(parameterName, StorageType.None);
                            if (pI != null && pI.StorageType == StorageType.Double)
                            {
                                bool canNotConvert = true;
                                double valApi = 0;
                                if (DoubleUtilities.TryParse(e.FormattedValue.ToString(), ref valApi))
                                {
                                    canNotConvert = false;
                                }

                                if (canNotConvert && MyUnit.ConvertToApiFromVisibleStringValue(e.FormattedValue.ToString(), this.DocumentHolder.CurrentProjectDocument.GetUnits(), pI.P.Definition.GetDataType(), out valApi))
                                {
                                    canNotConvert = false;
                                }

                                e.Cancel = canNotConvert;
                            }
                        }
                    }
                }
                catch
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Acts only after CellBeginEdit enabled it, and clears the flag afterwards even on
        /// failure, so value changes made while the flag is off are ignored. The element's
        /// parameter list is narrowed to the edited column's parameter before the write runs
        /// through TaskExecutor.
        /// </summary>
        protected virtual void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.AllowCellValueChanged)
            {
                try
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        var elementsAndParameters = BidDataUtils.GetSelectedElementsAndReadParameters(this.dataGridView);

                        //Te vienmēr iegūst tikai 1 elementu ar kādu parametru pie iepriekš noteiktiem ierobežojumiem
                        if (elementsAndParameters != null && elementsAndParameters.Count == 1 && elementsAndParameters[0].ParameterInfoList != null && elementsAndParameters[0].ParameterInfoList.Count > 0)
                        {
                            string parameterName = dataGridView.Columns[e.ColumnIndex].Name;
                            ParameterInfo pI = elementsAndParameters[0].GetParameterFromList(parameterName, StorageType.None);
                            if (pI != null)
                            {
                                elementsAndParameters[0].ParameterInfoList = new List<ParameterInfo>() { pI };

                                TaskExecutor.ExecuteTaskModalOrModless(() =>
                                {
                                    this.dataGridView_CellValueChanged_Task(elementsAndParameters, e);
                                }, this.ModelessDomainName);
                            }
                        }
                    }
                }
                catch { }

                this.AllowCellValueChanged = false;
            }
        }

        /// <summary>
        /// Sets the grid cell's new value on the parameter inside a transaction named with the
        /// change-value caption. On success the active view is regenerated, EndTransaction(false,
        /// false) is called and the bound rows are refreshed. The finally block calls
        /// EndTransaction(true, false) on every path, including after that successful end.
        /// </summary>
        private void dataGridView_CellValueChanged_Task(List<ElementAndParameterInfoList> elementsAndParameters, DataGridViewCellEventArgs e)
        {
            try
            {
                //Te vienmēr iegūst tikai 1 elementu ar kādu parametru pie iepriekš noteiktiem ierobežojumiem
                if (elementsAndParameters != null && elementsAndParameters.Count == 1 && elementsAndParameters[0].ParameterInfoList != null && elementsAndParameters[0].ParameterInfoList.Count == 1)
                {
                    ParameterInfo pI = elementsAndParameters[0].ParameterInfoList[0];
                    if (pI != null)
                    {
                        this.StartTransaction(Localization.GetString("menuItemChangeValue"));
                        if (ParameterUtilsAc.SetParameterValueNonApi(this.DocumentHolder.CurrentProjectDocument, pI.P, this.dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        {
                            DocumentRefreshUtils.RegenerateWithRefreshActiveView(this.DocumentHolder.ActiveUiDocument);

                            this.EndTransaction(false, false);

                            this.UpdateBoundedTableRowValue(e, elementsAndParameters[0].Element, pI);
                        }
                    }
                }
            }
            catch { }
            finally
            {
                this.EndTransaction(true, false);
            }
        }

        /// <summary>
        /// Rereads the changed parameter for this element into the holder's table; if the
        /// destroyed-element check emptied the list, the element is gone and the tree is rebuilt
        /// instead. Otherwise the parameter's display string is stored in pI.Value and written into
        /// the source row that _newOldRows maps to the edited grid row, so the holder's row matches
        /// what the grid shows.
        /// </summary>
        public void UpdateBoundedTableRowValue(DataGridViewCellEventArgs e, Element element, ParameterInfo pI)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                List<Element> elements = new List<Element> { element };

                RefreshDataTable(ref elements, new List<string> { pI.P.Definition.Name });

                if (elements != null && elements.Count > 0)
                {
                    pI.Value = ParameterUtilsAc.GetParameterValueString(pI.P);

                    // The grid row must be bound through a DataRowView; otherwise the cast gives
                    // null and the Row access throws.
                    DataRow row = (dataGridView.Rows[e.RowIndex].DataBoundItem as System.Data.DataRowView).Row;

                    if (_newOldRows.ContainsKey(row))
                    {
                        DataRow row2 = _newOldRows[row];
                        if (row2 != null)
                        {
                            // The value goes into the column carrying the grid column's name, in
                            // the holder's source row recorded by ViewGridRows.
                            row2[dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].OwningColumn.Name] = pI.Value;
                        }
                    }
                }
                else
                {
                    RefreshTreeByEliminatingDestryedElementsInMainTable();
                }
            }
        }

        /// <summary>
        /// Sets performColoring, recolors the cells and repaints the grid; any exception is
        /// ignored.
        /// </summary>
        public void OnSchedulableFieldColorCheckBoxChanged(bool isChecked)
        {
            try
            {
                this.performColoring = true;
                //Krāsoju šūnas.
                this.ColorCells();
                this.dataGridView.Refresh();
            }
            catch { }
        }
    }
}
