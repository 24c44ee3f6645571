/*
 * Handles the classification commands of the bid-data grid. It writes classification codes, or the
 * values of one grid row, into parameters of the Revit elements selected in the grid, and it
 * copies values between elements and their hosts. Menu click handlers pass their work to
 * TaskExecutor.ExecuteTaskModalOrModless, and the task methods call InvokeClassificationForm with
 * a classification file and flags for flat or leveled use. Leveled runs and
 * CreateSharedParametersForCCSS first create text shared parameters bound to the selected
 * elements' categories and ask the user to confirm them. They then set values inside a
 * StartTransaction/StartSubTransaction pair and close both before
 * AddToSelectedAndAllParametersIfNotExist and RefreshDataLIGHT update the grid. Per-element
 * failures are swallowed so that one bad element does not stop the rest, and errors that escape
 * are shown in a message box.
 */
using Autodesk.Revit.DB;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.CollectionExtensions;
using MilaTix.Common.Model;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.ExtensionMethods;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Forms;
using MilaTix.Revit.Extentions.UniformatClasificationReader;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using System;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls;
using dgv=MilaTix.Revit.Extentions.BIDGUI.Utils.BidDataUtils;
public partial class UcBidData : UserControl
{
    /// <summary>
    /// Turns the visible columns of one grid row into text shared parameters and writes the row's
    /// cell values into them on every element selected in the grid. The ID column is always
    /// skipped. If no element is selected, an error box is shown. If selected elements exist but
    /// none has a category that allows bound parameters, the method does nothing and shows no
    /// message.
    /// </summary>
    public void CreateSharedParametersForCCSS(DataGridViewRow dataGridViewRow)
    {
        var selectedElements=dgv.GetSelectedElements(dataGridView);
        if (selectedElements != null && selectedElements.Count > 0)
        {
            // Each category is inserted once. The set becomes the binding target of every new
            // shared parameter, so a selection of three walls and two doors binds to two
            // categories.
            var categorySet = new CategorySet();

            foreach (var element in selectedElements)
            {
                try
                {
                    // A category that disallows bound parameters could not receive the binding.
                    // Exceptions from reading one element's category are ignored so that the
                    // remaining elements are still collected.
                    if(element != null && element.Category != null && element.Category.AllowsBoundParameters && !categorySet.Contains(element.Category))
                    {
                        categorySet.Insert(element.Category);
                    }

                }
                catch
                {
                }
            
            }
            if(categorySet != null && categorySet.Size > 0)
            {

            // Both the transaction and the sub-transaction must be opened before parameters are
            // created and values are set. Every exit below closes them in reverse order: the
            // sub-transaction first, then the transaction.
            StartTransaction(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
            StartSubTransaction();
            try
            {
                var dictDefinitions = new Dictionary<string, SharedParameters.Definition>();
                foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                {
                    if (cell.OwningColumn.Visible &&
                        !cell.OwningColumn.Name.Equals(UniformatClasificationReader.GlobalParameters.column_ID))
                    {
                        // The class-code, sub-class-code and space-main-class description columns
                        // become type parameters (isInstanceDefinition is false). Every other
                        // visible column becomes an instance parameter. Using the indexer means a
                        // repeated column name overwrites its earlier definition instead of
                        // throwing.
                        var isInstanceDefinition =! (cell.OwningColumn.Name.Equals(UniformatClasificationReader.GlobalParameters.column_CCSClassCodeAndDescription) || cell.OwningColumn.Name.Equals(UniformatClasificationReader.GlobalParameters.column_CCSSubClassCodeAndDescription) || cell.OwningColumn.Name.Equals(UniformatClasificationReader.GlobalParameters.column_CCSSpaceMainClassDescription));
                        dictDefinitions[cell.OwningColumn.Name] = new SharedParameters.Definition(cell.OwningColumn.Name, SpecTypeId.String.Text, categorySet, GroupTypeId.Data, isInstanceDefinition, false);
                    }
                }
                // After this call, SharedParameters.CreatedParameters holds the text listing the
                // parameters newly created by this run, and the next lines read it from there.
                SharedParameters.CreateSharedParametersNew(BidDataHolder.DocumentHolder.CurrentProjectDocument, "C_S_P.txt", AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), dictDefinitions, false, true, false, false, false, false);

                var createdParams = SharedParameters.CreatedParameters;
                var existingParams = SharedParameters.ExistingParameters;

                bool foundNotSucceded = false;
                // When nothing new was created, the placeholder " - " is put in the listing and
                // foundNotSucceded is set. That flag suppresses the confirmation box below, so
                // values are written straight into parameters that already exist.
                if (string.IsNullOrEmpty(createdParams))
                {
                    createdParams += " - \n";
                    foundNotSucceded = true;
                }
                string message = "";
                message += string.Format(
                    Localization.GetString("messageSharedParametersCreatedNew"), createdParams);
                bool okToEdit = true;
                // The OK/Cancel box appears only when new parameters were created. Pressing Cancel
                // turns okToEdit false.
                if(!string.IsNullOrEmpty(message) && !foundNotSucceded && MessageBox.Show(message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                {
                        okToEdit = false;
                }
                // Cancel closes both transactions with the same (true, false) arguments that the
                // exception handler uses, and leaves before any value is written.
                if(!okToEdit)
                {
                    EndSubTransaction(true, false);
                    EndTransaction(true, false);
                    return;
                }

                // save data
                var columnNamesWithVisibleValues = new List<string>();
                // Every selected element gets every visible non-ID cell. Parameters are looked up
                // by the column name, so a column only takes effect on elements that have a string
                // parameter of that name. columnNamesWithVisibleValues collects each column name
                // once, for the refresh afterwards.
                foreach (var element in selectedElements)
                {
                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        if (cell.OwningColumn.Visible &&
                            !cell.OwningColumn.Name.Equals(UniformatClasificationReader.GlobalParameters.column_ID))
                        {
                            try
                            {
                                if (!columnNamesWithVisibleValues.Contains(cell.OwningColumn.Name))
                                {
                                    columnNamesWithVisibleValues.Add(cell.OwningColumn.Name);
                                }
                                var parameter = ParameterUtilsAc.GetParameter(element, cell.OwningColumn.Name);
                                if(parameter != null && parameter.StorageType == StorageType.String)
                                {
                                    // An empty cell value is written as an empty string, so an
                                    // existing value on the element is cleared rather than kept.
                                    if(!string.IsNullOrEmpty(cell.Value.ToString()))
                                    {
                                        parameter.Set(cell.Value.ToString());
                                    }
                                    else
                                    {
                                        parameter.Set("");
                                    }
                                }
                            }
                            catch
                            {
                            }

                        }
                    }
                }
           
                // The transactions are closed with (false, false) before the grid is touched. The
                // grid-column additions and the refresh below then run outside the transaction.
                EndSubTransaction(false, false);
                EndTransaction(false, false);
                // Adds each written parameter as a grid column for the selected elements if it is
                // missing. Failures for one column do not stop the others.
                foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                {
                    if (cell.OwningColumn.Visible && !cell.OwningColumn.Name.Equals(UniformatClasificationReader.GlobalParameters.column_ID))
                    {
                        try
                        {
                            AddToSelectedAndAllParametersIfNotExist(cell.OwningColumn.Name, selectedElements);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                try
                {
                    // Refreshes only the written columns of the selected elements. The third
                    // argument is false here, unlike the classification path, which passes on the
                    // result of AddToSelectedAndAllParametersIfNotExist.
                    RefreshDataLIGHT(selectedElements, columnNamesWithVisibleValues, false);
                }
                catch (Exception)
                {
                }
                
            }
            catch (Exception ex)
            {
                // Any exception from creating definitions or from the steps before the value loop
                // closes both transactions with the cancel arguments and shows the exception
                // message.
                EndSubTransaction(true, false);
                EndTransaction(true, false);
                MessageBox.Show(ex.Message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Column widths are recomputed after both success and failure, whenever at least one
            // bindable category was found.
            DgvUtils.SetAutoColumnWidths(dataGridView, null, 25, false);
            }
        }
        else
        {
            MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    
    public void menuItemCunecoObjects_Click(object sender, System.EventArgs e)
    {
    }
    /// <summary>
    /// Each *_Click handler here only hands its *_ClickTask to
    /// TaskExecutor.ExecuteTaskModalOrModless with ModelessDomainName. The actual work runs in the
    /// task method.
    /// </summary>
    public void menuItemOmniClassClassification_Click(object sender, System.EventArgs e)
    {
        TaskExecutor.ExecuteTaskModalOrModless(() => {
            menuItemOmniClassClassification_ClickTask(sender, e);
        }, ModelessDomainName);
    }
    /// <summary>
    /// Leveled OmniClass: flat is false, the localized OmniClass caption is the level title, and
    /// createSharedParameters is true, so picked codes become shared parameters on the selection.
    /// </summary>
    public void menuItemOmniClassClassification_ClickTask(object sender, System.EventArgs e)
    {
        InvokeClassificationForm(GlobalParameters.File_omniClassClassification, Localization.GetString("menuItemOmniClassClassification"), false, Localization.GetString("globalCaptionOmniTitle"), true);
    }
    public void menuItemOmniClassClassificationFlat_Click(object sender, System.EventArgs e)
    {
        TaskExecutor.ExecuteTaskModalOrModless(() => {
            menuItemOmniClassClassificationFlat_ClickTask(sender, e);
        }, ModelessDomainName);
    }
    /// <summary>
    /// Flat OmniClass keeps the defaults: flat, no level title and no shared parameters. The single
    /// picked code goes into one existing text parameter.
    /// </summary>
    public void menuItemOmniClassClassificationFlat_ClickTask(object sender, System.EventArgs e)
    {
        InvokeClassificationForm(GlobalParameters.File_omniClassClassification, Localization.GetString("menuItemOmniClassClassificationFlat"));
    }
    public void menuItemUniformatClassification_Click(object sender, System.EventArgs e)
    {
        TaskExecutor.ExecuteTaskModalOrModless(() => {
            menuItemUniformatClassification_ClickTask(sender, e);
        }, ModelessDomainName);
    }
    public void menuItemUniformatClassification_ClickTask(object sender, System.EventArgs e)
    {
        // Leveled Uniformat, the same as the leveled OmniClass call but with the Uniformat file
        // and caption.
        InvokeClassificationForm(GlobalParameters.File_uniformatClassification, Localization.GetString("menuItemUniformatClassification"), false, Localization.GetString("globalCaptionUniTitle"), true);
    }
    public void menuItemUniformatClassificationFlat_Click(object sender, System.EventArgs e)
    {
        TaskExecutor.ExecuteTaskModalOrModless(() => {
            menuItemUniformatClassificationFlat_ClickTask(sender, e);
        }, ModelessDomainName);
    }
    public void menuItemUniformatClassificationFlat_ClickTask(object sender, System.EventArgs e)
    {
        // Flat Uniformat, the same as the flat OmniClass call but with the Uniformat file.
        InvokeClassificationForm(GlobalParameters.File_uniformatClassification, Localization.GetString("menuItemUniformatClassificationFlat"));
    }

    /// <summary>
    /// Opens the classification form for fileName and applies the user's choice to grid elements in
    /// one of two ways. With createSharedParameters false, the single codeValue is written into an
    /// existing or chosen text parameter. With it true, every entry in SelectedRowCodes becomes an
    /// instance shared parameter filled with its code. Any exception that reaches the outer catch,
    /// including the one rethrown by the shared-parameter branch, is shown as a message box.
    /// </summary>
    public virtual void InvokeClassificationForm(string fileName, string formName, bool flat = true, string levelTitle = "", bool createSharedParameters = false)
    {
        try
        {
            var selectedElements = dgv.GetSelectedElements(dataGridView);
            // Distinct, non-empty category names of the selection. These decide which category the
            // form opens on.
            var elementCategoryNames=new List<string>();
            if (selectedElements != null)
            {
                foreach (var element in selectedElements)
                {
                    if(element != null && element.Category != null && !string.IsNullOrEmpty(element.Category.Name) && !elementCategoryNames.Contains(element.Category.Name))
                    {
                        elementCategoryNames.Add(element.Category.Name);
                    }
                }
            }
            var cf = new UniformatClassificationForm(BidDataHolder.DocumentHolder.UiApp, LibraryLocation, fileName);

            cf.LevelTitleString = levelTitle;
            cf.Text = formName;
            cf.isFlat = flat;
            if(!flat)
            {
                // The column caption is built from the first space-separated word of levelTitle.
                // For a title "Table 21" this gives "Table " followed by
                // GlobalParameters.Column_Code. An empty title gives a leading space only.
                var level = levelTitle.Split(' ')[0];
                cf.Column_Code = level + " " + GlobalParameters.Column_Code;
            }


            // The form opens on all categories unless the selection holds exactly one category
            // name. For example, two walls select the wall category, while two walls and a door
            // fall back to All_CategoryName.
            cf.SelectedElementCategoryName=GlobalParameters.All_CategoryName;
            if (elementCategoryNames != null && elementCategoryNames.Count == 1)
            {
                cf.SelectedElementCategoryName = elementCategoryNames[0];
            }

            if (cf.ShowDialog() == DialogResult.OK)
            {
                // Cancelling the dialog, or confirming without a code, makes no change.
                if (!string.IsNullOrEmpty(cf.codeValue))
                {
                    if (!createSharedParameters)
                    {
                        string parameterName = null;
                        List<Autodesk.Revit.DB.Element> selectedElementsF = null;
                        DataGridView dataGridViewF = dataGridView;
                        bool categoryIsEmpty = false;
                        Category categoryFF = null;
                        
                        
                        // This call fills categoryIsEmpty, categoryFF, parameterName,
                        // selectedElementsF and dataGridViewF from the grid's current selection.
                        // Only a true result lets the code write anything.
                        if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out categoryIsEmpty, ref categoryFF, ref parameterName, ref selectedElementsF, ref dataGridViewF, BidDataHolder.DocumentHolder.CurrentProjectDocument, StorageType.String))
                        {
                            try
                            {
                                StartTransaction(Localization.GetString("menuItemOmniClassClassification"));
                                // When no parameter could be taken from the grid, the user is
                                // asked for a text parameter of categoryFF instead.
                                if (categoryIsEmpty)
                                {
                                    parameterName = InstaceTextParametersGetter.GetParameter(BidDataHolder.DocumentHolder.CurrentProjectDocument, categoryFF, "", SpecTypeId.String.Text);
                                }
                                // Returning here still runs the finally, which closes the
                                // transaction opened just above.
                                if(string.IsNullOrWhiteSpace(parameterName))
                                {
                                    return;
                                }
                                // With no selected elements, or with only one, the code is applied
                                // to every element of categoryFF. Selecting a single row therefore
                                // classifies the whole category, and selecting two or more rows
                                // limits it to those rows.
                                if (selectedElementsF.Count == 0)
                                {
                                    selectedElementsF = BidDataHolder.GetAllElementsAsElementsForCategory(categoryFF.Id.IntOrLong());
                                }
                                if(selectedElementsF.Count == 1)
                                {
                                    selectedElementsF = BidDataHolder.GetAllElementsAsElementsForCategory(categoryFF.Id.IntOrLong());
                                }
                                foreach (var element in selectedElementsF)
                                {
                                    try
                                    {
                                        var pp = ParameterUtilsAc.GetParameter(element, parameterName);
                                        // Only string-stored parameters receive the code. Elements
                                        // lacking the parameter, or failing to set it, are skipped
                                        // one by one.
                                        if (pp != null && pp.StorageType == StorageType.String)
                                        {
                                            pp.Set(cf.codeValue);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The bool returned by AddToSelectedAndAllParametersIfNotExist is
                                // passed on to RefreshDataLIGHT. Here both calls run before the
                                // finally closes the transaction.
                                var hasAllParametersBeenAdded = AddToSelectedAndAllParametersIfNotExist(parameterName, selectedElementsF);
                                RefreshDataLIGHT( selectedElementsF, new List<string>() { parameterName }, hasAllParametersBeenAdded);
                                
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // Exceptions inside this block are swallowed, so the transaction
                                // is closed with (false, false) whether the writes succeeded or
                                // not.
                                EndTransaction(false, false);
                            }
                        }
                    }
                    else
                    {

                        // The selection is read again from the grid after the dialog, and only
                        // these elements receive values.
                        var selectedElements2 = dgv.GetSelectedElements(dataGridView);
                        if (selectedElements2 != null && selectedElements2.Count > 0)
                        {
                            var categorySet = new CategorySet();

                            foreach (var element in selectedElements2)
                            {
                                try
                                {
                                    if (element != null && element.Category != null && element.Category.AllowsBoundParameters && !categorySet.Contains(element.Category))
                                    {
                                        categorySet.Insert(element.Category);
                                    }
                                }
                                catch
                                {

                                }

                            }
                            // Categories the form reports for the opened file are added to the
                            // binding set. The new parameters can therefore be bound to categories
                            // beyond those of the selected elements.
                            if(cf.OpenedFileCategories != null && cf.OpenedFileCategories.Count > 0)
                            {
                                foreach (var v in cf.OpenedFileCategories)
                                {
                                    try
                                    {
                                        if(v.Value != null && v.Value.Id != null && v.Value.AllowsBoundParameters && !categorySet.Contains(v.Value))
                                        {
                                                categorySet.Insert(v.Value);
                                        }
                                        }
                                    catch(System.Exception)
                                    {

                                    }
                                }
                            }
                            // Nothing happens, and no message is shown, when there is no bindable
                            // category or the user picked no row codes.
                            if (categorySet != null && categorySet.Size > 0 && cf.SelectedRowCodes != null && cf.SelectedRowCodes.Count > 0)
                            {
                                StartTransaction(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                                StartSubTransaction();
                                try
                                {


                                    var dictDefinitions2 = new Dictionary<string, SharedParameters.Definition>();
                                    foreach (var kvp in cf.SelectedRowCodes)
                                    {
                                        // Every picked code key becomes an instance text parameter
                                        // in the Data group. Unlike the row-based method, no
                                        // column is made a type parameter here.
                                        dictDefinitions2[kvp.Key] = new SharedParameters.Definition(kvp.Key, SpecTypeId.String.Text, categorySet, GroupTypeId.Data, true, false);
                                    }
                                    SharedParameters.CreateSharedParametersNew(BidDataHolder.DocumentHolder.CurrentProjectDocument, "C_S_P.txt", AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), dictDefinitions2, false, true, false, false, false, false);
                                    var createdParams = SharedParameters.CreatedParameters;
                                    var existingParams = SharedParameters.ExistingParameters;

                                    bool foundNotSucceded = false;
                                    // This is the same placeholder-and-skip-confirmation rule as
                                    // in CreateSharedParametersForCCSS. When nothing new was
                                    // created, values are written without asking.
                                    if (string.IsNullOrEmpty(createdParams))
                                    {
                                        createdParams += " - \n";
                                        foundNotSucceded = true;
                                    }
                                    string message = "";
                                    message += string.Format(
                                        Localization.GetString("messageSharedParametersCreatedNew"), createdParams);
                                    bool okToEdit = true;

                                    if (!string.IsNullOrEmpty(message) && !foundNotSucceded && MessageBox.Show(message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                                    {
                                        okToEdit = false;
                                    }

                                    // Cancel leaves before any value is written. The return passes
                                    // through no other cleanup, since both transactions are closed
                                    // here.
                                    if (!okToEdit)
                                    {
                                        EndSubTransaction(true, false);
                                        EndTransaction(true, false);
                                        return;
                                    }

                                    // save data
                                    var columnNamesWithVisibleValues = new List<string>();
                                    // Every selected element receives every picked code, keyed by
                                    // parameter name. An empty code clears the parameter to an
                                    // empty string.
                                    foreach (var element in selectedElements2)
                                    {
                                        foreach (var kvp in cf.SelectedRowCodes)
                                        {
                                            try
                                            {
                                                if (!columnNamesWithVisibleValues.Contains(kvp.Key))
                                                {
                                                    columnNamesWithVisibleValues.Add(kvp.Key);
                                                }
                                                var parameter = ParameterUtilsAc.GetParameter(element, kvp.Key);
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
                                            
                                            catch
                                            {
                                            }

                                        }
                                    }

                                    // The transactions are closed before grid columns are added
                                    // and refreshed, as in the row-based method.
                                    EndSubTransaction(false, false);
                                    EndTransaction(false, false);
                                    // Each key is added as a column and refreshed on its own, with
                                    // the add result as the refresh flag. One failing key does not
                                    // block the others.
                                    foreach (var kvp in cf.SelectedRowCodes)
                                    {
                                        try
                                        {
                                            var x=AddToSelectedAndAllParametersIfNotExist(kvp.Key, selectedElements2);
                                            RefreshDataLIGHT(selectedElements2, new List<string> { kvp.Key}, x);
                                        }
                                        catch (System.Exception)
                                        {
                                        }
                                    }

                                    // This is a final refresh of all written columns together,
                                    // with the flag false.
                                    try
                                    {
                                        RefreshDataLIGHT(selectedElements2, columnNamesWithVisibleValues, false);
                                    }
                                    catch (System.Exception)
                                    {
                                    }

                                }
                                catch (System.Exception)
                                {
                                    // The transactions are closed with the cancel arguments before
                                    // the exception is rethrown. The outer catch then shows its
                                    // message.
                                    EndSubTransaction(true, false);
                                    EndTransaction(true, false);
                                    throw;
                                }
                            }

                        }
                        else
                        {
                            MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public void menuItemCopyValueFromHost_Click(object sender, System.EventArgs e)
    {
        TaskExecutor.ExecuteTaskModalOrModless(() => {
            menuItemCopyValueFromHost_ClickTask(sender, e);
        }, ModelessDomainName);
    }
    /// <summary>
    /// Copies a value into the selected elements' chosen parameter, using a parameter the user
    /// picks from their host elements. Linked elements and rows without a host are skipped. Only
    /// elements for which the copy returned true are refreshed.
    /// </summary>
    public void menuItemCopyValueFromHost_ClickTask(object sender, System.EventArgs e)
    {
        // The updater is switched off while the values are copied. The finally below switches
        // it back on, whichever way the method exits.
        ExecuteUpdater = false;
        

        try
        {
            string parameterName = null;
            Autodesk.Revit.DB.Parameter parameter = null;
            List<ElementInfoCS> selectedElements = null;
            Category categoryF = null;
            // The method continues only if the helper filled a non-blank parameter name, the
            // Parameter object and a non-empty selection.
            if (ParameterSelectionUtils.GetParameterNameFrom(dataGridView, DocumentHolder.CurrentProjectDocument, ref parameterName, ref parameter, ref selectedElements, ref categoryF) && selectedElements != null && selectedElements.Count > 0 && !string.IsNullOrWhiteSpace(parameterName) && parameter != null)
            {
                // A single selected row widens the operation to every row in the grid, mirroring
                // the single-row rule of the flat classification path.
                if(selectedElements.Count == 1)
                {
                    selectedElements = dgv.GetGridViewRowsElementInfos(dataGridView);
                }
                // Only rows with a host element take part. When none have one, the method returns,
                // and the finally still ends the transaction and switches the updater back on.
                var elements = selectedElements.Where(element => element.HostElement != null).Select(element => element.HostElement).ToList();
                if (elements.IsEmpty()) return;

                // The host parameters offered are limited to the source parameter's storage type,
                // so a string parameter is only paired with string host parameters.
                var hostParameters = InstaceTextParametersGetter.GetAllVisibleParametersInfoForCalculateValue(elements.ToList(), parameter.StorageType, true);
                if (!CollectionUtils.IsEmpty(hostParameters))
                {
                    // The picker lists the host parameters sorted by name. It returns the chosen
                    // Parameter, or null when the user makes no choice, which ends the method.
                    var roomParameterInfo = new SelectItemWithListViewShower<Autodesk.Revit.DB.Parameter>(new SelectItemViewModel<Autodesk.Revit.DB.Parameter>(hostParameters.Select(x => x.Value.P.ToDisplayModel(x.Value.Name, x.Value.Name)).OrderBy(x => x.Name).ToList(), null), Localization.GetString("globalCaptionSelectToWhatToCopy"), true).Show(100d);
                    if (roomParameterInfo == null)
                    {
                        return;
                    }

                    var elements2 = new List<Autodesk.Revit.DB.Element>();
                    StartTransaction(Localization.GetString("menuItemCopyValue"));
                    // The loop runs over every selected row, not only the hosts list built above.
                    // The null checks here exclude rows without an element or host.
                    foreach (var element2 in selectedElements)
                    {
                        try
                        {
                            // CopyParameterInstanceOrType receives the grid parameter name, the
                            // host and the chosen host parameter's name. A true result marks the
                            // element as changed.
                            if (element2 != null && element2.Element != null && element2.HostElement != null && !element2.Element.IsElementLinked(DocumentHolder.CurrentProjectDocument) && element2.Element.CopyParameterInstanceOrType(parameterName, element2.HostElement, roomParameterInfo.Definition.Name))
                            {
                                elements2.Add(element2.Element);
                            }
                        
                        }
                        catch
                        {
                        }
                    }
                    // The commit-style close and the refresh happen only when at least one copy
                    // succeeded. Otherwise the transaction is left to the EndTransaction(true,
                    // false) in the finally.
                    if (elements2.Count > 0)
                    {
                        EndTransaction(false, false);
                        RefreshDataLIGHT(elements2, new List<string> { parameterName }, false);
                    }
                }
            }
            // This check runs after the copy branch too. Because a single-row selection was
            // replaced by all grid rows, the message appears only when the selection was missing
            // or empty, and it uses sender.ToString() as its caption.
            if (selectedElements == null || (selectedElements != null && selectedElements.Count == 0))
            {
                MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), sender.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Localization.GetString("menuItemCopyValue"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // EndTransaction(true, false) is called on every exit, including after the (false,
            // false) close above, so that any transaction still open is closed.
            EndTransaction(true, false);
            ExecuteUpdater = true;
        }
        
    }

    /// <summary>
    /// Like the other handlers, this runs menuItemCopyValueFromRoom_ClickTask through
    /// TaskExecutor.ExecuteTaskModalOrModless with ModelessDomainName.
    /// </summary>
    public void menuItemCopyValueFromRoom_Click(object sender, System.EventArgs e)
    {
        TaskExecutor.ExecuteTaskModalOrModless(() => {
            menuItemCopyValueFromRoom_ClickTask(sender, e);
        }, ModelessDomainName);
    }
}
