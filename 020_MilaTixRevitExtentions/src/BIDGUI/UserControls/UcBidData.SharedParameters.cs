/*
 * Handles grid menu actions that create parameters on the elements of the selected rows or write
 * values into them, then add the matching columns to the grid. Most actions follow one path. They
 * read the selected elements from dataGridView, get a definition from a dialog or a classification
 * table, create shared parameters through SharedParameters.CreateSharedParametersNew inside a
 * transaction, then call AddToSelectedAndAllParametersIfNotExist and RefreshDataLIGHT. Several
 * click handlers only hand a task method to TaskExecutor with ModelessDomainName. The two task
 * methods switch ExecuteUpdater off while they run and back on at the end. The CCS path manages
 * its own Revit Transaction and SubTransaction, and it only runs while the form named
 * "MODIFY2_TEST" is open.
 */
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.Common.Controls.DataReader;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;
using MilaTix.Revit.Extentions.Common.Normatives;
using MilaTix.Revit.Extentions.Forms;
using MilaTix.Revit.Extentions.Migrate2013.Schedules;
using MilaTix.Revit.Extentions.UniformatClasificationReader;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Forms;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.UnitUtilities.HelperUtilities;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using Autodesk.Revit.DB;
using Application = Autodesk.Revit.ApplicationServices.Application;
using ComboBox = System.Windows.Forms.ComboBox;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.StorageClasses;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls;

public partial class UcBidData : UserControl
{
    /// <summary>
    /// Fills elAndPar with one entry for each key whose name matches a known parameter. It first
    /// searches the bid-grouping infos, then BidDataHolder.SelectedParameters. Only built-in
    /// parameters can match, and no check stops a key from adding an entry twice. With an empty
    /// selectedElements the inner loops never run, so First() is never reached.
    /// </summary>
    private void GetElementsAndPars(List<Element> selectedElements, List<KeyValue> kvps,
        List<ElementAndParameter> elAndPar)
    {
        //Get key value pairs
        //Get parameters for elements
        foreach (var kvp in kvps)
        {
            // This flag breaks out of both nested loops on the first hit, and it also skips the
            // fallback search over the selected parameters.
            var parHasFound = false;

            // The grouping infos are compared with the key by their info name. The first matching
            // info that some selected element carries ends the search for this key.
            foreach (var par in BidDataBidGroupingConstants.GetBidGroupingParameterInfos(true))
            {
                if (kvp.Key != ParameterInfo.GetParameterInfoName(par)) continue;
                foreach (var el in selectedElements)
                {
                    // Non-built-in infos are skipped for every element, so a key naming a project
                    // or shared parameter never matches here.
                    if (el == null || !par.IsBuiltinParameter) continue;
                    var parameter = ParameterUtilsAc.GetParameter(el, (BuiltInParameter)par.ParameterId);
                    // When the instance lacks the parameter, the element's type element is tried
                    // next, so a parameter held by the type also counts.
                    if (parameter == null)
                        parameter = ParameterUtilsAc.GetParameter(
                            ElementInfoUtils.GetObjectTypeAsElement(el, null),
                            (BuiltInParameter)par.ParameterId);
                    if (parameter == null) continue;
                    parHasFound = true;
                    // The entry always names the first selected element, not the el that was found
                    // to carry the parameter.
                    elAndPar.Add(new ElementAndParameter(selectedElements.First(),
                        par.ParameterId.Create(), false));
                    break;
                }

                if (parHasFound) break;
            }

            if (parHasFound)
                continue;
            // This fallback is only reached when no grouping info matched. It uses
            // GetParameter_InstanceOrType, which does the instance-then-type lookup of the loop
            // above in a single call.
            foreach (var par in BidDataHolder.SelectedParameters)
            {
                if (ParameterInfo.GetParameterInfoName(par) != kvp.Key) continue;
                foreach (var el in selectedElements)
                {
                    if (el == null || !par.IsBuiltinParameter ||
                        ParameterUtilsAc.GetParameter_InstanceOrType(el, (BuiltInParameter)par.ParameterId) ==
                        null) continue;
                    parHasFound = true;
                    elAndPar.Add(new ElementAndParameter(selectedElements.First(),
                        par.ParameterId.Create(), false));

                    break;
                }

                // The loop stops after the first selected parameter whose name matches, whether or
                // not an element carried it, so later infos with the same name are never tried.
                break;
            }
        }
    }


    public void menuItemShowGeneralParameterCreationForm_Click(object sender, EventArgs e)
    {
        // Rows without elements give null or an empty list, which leads to the message at the
        // bottom of this method.
        var els = BidDataUtils.GetSelectedElements(dataGridView);
        if (els != null && els.Count > 0)
        {
            // Distinct category ids of the selected elements. Elements with no category or an
            // invalid category id are not counted.
            var cats = new HashSet<long>();
            foreach (var el in els)
                if (el != null && el.Category != null && el.Category.Id != null && el.Category.Id != ElementId.InvalidElementId &&
                    !cats.Contains(el.Category.Id.IntOrLong()))
                    cats.Add(el.Category.Id.IntOrLong());
            // The creation is restricted to one category. For example, two walls and a door give
            // two ids, so the message is shown and nothing is created.
            if (cats.Count > 1)
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOnlyOneCartegory"),
                    Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            // With a library location the work goes through NormativeData inside the panel's
            // transaction and sub-transaction. Without one, GeneralParameterCreatorForm is opened
            // and no transaction is started here.
            if (!string.IsNullOrWhiteSpace(LibraryLocation))
            {
                StartTransaction(sender.ToString());
                StartSubTransaction();
                try
                {
                    var nD = new NormativeData(DocumentHolder.UiApp, LibraryLocation, null);
                    // The single collected category id is the one the normative data is created
                    // for.
                    nD.CategoryId = cats.ElementAt(0);
                    nD.Elements = els;
                    var transactionName = Ac.Mui.Localization.GetString("menuItemShowGeneralParameterCreationForm");
                    // "PV_M_" is the prefix string handed to ManageData together with the
                    // localized transaction name.
                    if (nD.ManageData(
                            "PV_M_",
                            transactionName)
                        == Autodesk.Revit.UI.Result.Succeeded)
                    {
                        // The document is regenerated before the new parameters are read from the
                        // elements, and again after the grid refresh. On success the
                        // sub-transaction is ended before the outer transaction, the reverse of
                        // the order in which they were started.
                        DocumentRefreshUtils.RegenerateDocument(DocumentHolder.CurrentProjectDocument);
                        AddNewParametersOf(els);
                        RefreshAllDataByUpdatingInfoAndSavedParameters();
                        DocumentRefreshUtils.RegenerateDocument(DocumentHolder.CurrentProjectDocument);
                        EndSubTransaction();
                        EndTransaction();
                    }
                    else
                    {
                        // When ManageData returns anything other than Succeeded, both levels are
                        // ended with true, as on the exception path below.
                        EndSubTransaction(true);
                        EndTransaction(true);
                    }
                }
                catch (Exception ex)
                {
                    EndSubTransaction(true);
                    EndTransaction(true);
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                var frm = new GeneralParameterCreatorForm(DocumentHolder.UiApp,
                    Ac.Mui.Localization.GetString("commandCreateParametes"), els, true);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    AddNewParametersOf(els);
                    RefreshAllDataByUpdatingInfoAndSavedParameters();
                }
            }
        }
        else
        {
            MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOneDataRow"),
                Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>The elements' parameters the control doesn't know yet (just created): each gets its column and is offered.</summary>
    private void AddNewParametersOf(List<Element> els)
    {
        // Infos are matched by name only, so a created parameter whose name is already a key in
        // AllParameters gets no new column.
        foreach (var pI in ParameterInfo.ExtractParametersFromElements(els, true))
            if (!BidDataHolder.AllParameters.ContainsKey(pI.Name))
                AddToSelectedAndAllParametersIfNotExist(pI);
    }


    public virtual void menuItemCreateInfinityParameters_Click(object sender, EventArgs e)
    {
    }

    public virtual void menuItemChangeInfiniBIMParameterValue_Click(object sender, EventArgs e)
    {
    }

    public virtual void menuItemConvertInfiniBimParameterToShared_Click(object sender, EventArgs e)
    {
    }


    public virtual void menuItemCreateSharedParameters_Click(object sender, EventArgs e)
    {
        // The work runs through TaskExecutor in the modeless domain. The task method below holds
        // all of the logic.
        TaskExecutor.ExecuteTaskModalOrModless(() => menuItemCreateSharedParameters_Click_Task(sender, e),
            ModelessDomainName);
    }


    public virtual void menuItemCreateSharedParameters_Click_Task(object sender, EventArgs e)
    {
        // The updater is switched off while this panel changes the model. The inner catch reports
        // failures, so it is switched back on at the end even after a failed creation.
        ExecuteUpdater = false;
        // The rest of the method runs only when rows are selected. Otherwise it only switches the
        // updater back on.
        var els = BidDataUtils.GetSelectedElements(dataGridView);
        if (els != null && els.Count > 0)
        {
            // Categories come from the selected elements and are then reduced to those that allow
            // bound parameters. When none is left, no dialog is shown.
            var cats = CategoryUtils.ExtractAvailableCategoriesFromElements(els);
            cats = CategoryUtils.FilterOutCategoriesWHichDoNotAllowBounding(cats);
            if (cats != null && cats.Count > 0)
                try
                {
                    // The parameter types grouped by unit group and the existing shared parameters
                    // of the document are handed to the dialog.
                    var dataDictionatyTypes =
                        UnitTypeEnumerator.GetGroupedParameterTypesByUnitGroup(DocumentHolder
                            .CurrentProjectDocument);
                    var exParamDict =
                        SharedParameterInfo.GetExistingSharedParameters(DocumentHolder.CurrentProjectDocument, false);
                    var frm = new FormAddSharedParameter(DocumentHolder.CurrentProjectDocument, exParamDict,
                        dataDictionatyTypes);
                    // The transaction is started only after OK with a parameter to create. The
                    // finally block's EndTransaction(true) still runs when the dialog was
                    // cancelled.
                    if (frm.ShowDialog() == DialogResult.OK && frm.ParameterForCreation != null)
                    {
                        StartTransaction(sender.ToString());

                        // These are the defaults: the general shared parameter file, a group named
                        // after the component display name, canOverride true and useGeneral false.
                        var file = SharedParameters.tools4RevitSharedFile;
                        var group = AppDomainUtils.ConfigAppDomain
                            .GetComponentDisplayName();
                        var canOverride = true;
                        var useGeneral = false;
                        try
                        {
                            // The dialog's file and group replace the defaults only when its
                            // UseGeneral is false, both strings are non-blank and the file exists.
                            // In that case canOverride becomes false and useGeneral becomes true.
                            // Any exception while this is read keeps the defaults.
                            if (frm.Settings != null && !frm.Settings.UseGeneral &&
                                !string.IsNullOrWhiteSpace(frm.Settings.File) &&
                                !string.IsNullOrWhiteSpace(frm.Settings.Group) && File.Exists(frm.Settings.File))
                            {
                                file = frm.Settings.File;
                                group = frm.Settings.Group;
                                canOverride = false;
                                useGeneral = true;
                            }
                        }
                        catch
                        {
                        }

                        // A single definition keyed by the parameter name is bound to all filtered
                        // categories. Its last argument is the negation of the dialog's Instance
                        // flag.
                        var definitions = new Dictionary<string, SharedParameters.Definition>();
                        {
                            var catSet = new CategorySet();
                            foreach (var cat in cats) catSet.Insert(cat);
                            definitions[frm.ParameterForCreation.Name] =
                                new SharedParameters.Definition(frm.ParameterForCreation.Name,
                                    frm.ParameterForCreation.ParameterType,
                                    catSet,
                                    frm.ParameterForCreation.ParameterGroup, true,
                                    !frm.ParameterForCreation
                                        .Instance);
                        }
                        SharedParameters.CreateSharedParametersNew(DocumentHolder.CurrentProjectDocument, file, group,
                            definitions, false, canOverride, useGeneral, true);
                        // After creation the storage type is derived from
                        // BidDataHolder.AllElements. It is set before the info is registered as a
                        // column below.
                        frm.ParameterForCreation.StorageType =
                            ParameterInfo.GetStorageType(BidDataHolder.AllElements, frm.ParameterForCreation);
                        // CreatedParameters and ExistingParameters are read as strings after the
                        // call. The message and the column update happen only when at least one of
                        // them is non-blank.
                        var sb = SharedParameters.CreatedParameters;
                        var sbb = SharedParameters.ExistingParameters;
                        if (!string.IsNullOrWhiteSpace(sb) || !string.IsNullOrWhiteSpace(sbb))
                        {
                            var mess = string.Empty;
                            // An empty part is shown as " - ". For example, a new parameter with
                            // no existing ones gives " - " in the "exist" section and the new name
                            // in the "created" section.
                            if (string.IsNullOrEmpty(sbb))
                                sbb += " - \n";
                            mess += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersExist"), sbb);
                            mess += "\n";
                            if (string.IsNullOrEmpty(sb))
                                sb += " - \n";
                            mess += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), sb);
                            if (!string.IsNullOrEmpty(mess))
                                MessageBox.Show(mess, AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                            // The transaction is ended before the column is added and the grid
                            // refreshed. Passing old_cols lets RefreshDataLIGHT work against the
                            // columns as they were before the addition.
                            EndTransaction();
                            var old_cols = AddToSelectedAndAllParametersIfNotExist(frm.ParameterForCreation);
                            RefreshDataLIGHT(BidDataHolder.AllElementsAsElements,
                                new List<string> { frm.ParameterForCreation.Name }, old_cols);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // This runs on every path. It is the only end call when the try failed or when
                    // neither created nor existing names were reported.
                    EndTransaction(true);
                }
        }

        ExecuteUpdater = true;
    }

    public void menuItemWriteCurrentDate_Click(object sender, EventArgs e)
    {
        // As with shared parameters, the click only queues the task method in the modeless domain.
        TaskExecutor.ExecuteTaskModalOrModless(() => menuItemWriteCurrentDate_ClickTask(sender, e), ModelessDomainName);
    }


    public void menuItemWriteCurrentDate_ClickTask(object sender, EventArgs e)
    {
        ExecuteUpdater = false;
        string guid2 = null;
        List<Element> selectedElements = null;
        var dgv = dataGridView;
        var toInstance = false;
        Category cat = null;
        // This call fills the target category, parameter name or GUID, instance flag and elements
        // from the grid, asking for a String storage type. When it returns false the method only
        // switches the updater back on.
        if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out toInstance, ref cat,
                ref guid2, ref selectedElements, ref dgv, DocumentHolder.CurrentProjectDocument,
                StorageType.String))
        {
            try
            {
                StartTransaction(Ac.Mui.Localization.GetString("menuItemWriteCurrentDate"));
                // For an instance target the name is replaced by the text parameter that
                // InstaceTextParametersGetter returns for the category.
                if (toInstance)
                    guid2 = InstaceTextParametersGetter.GetParameter(DocumentHolder.CurrentProjectDocument, cat, "",
                        SpecTypeId.String.Text);
                if (!string.IsNullOrWhiteSpace(guid2) && !CollectionUtils.IsNullOrEmptyIList(selectedElements))
                {
                    // Every element gets the same text, today's date in the current region's short
                    // date format.
                    var dateText = RegionUtils.GetDateInCurrentShortDateFormate(DateTime.Now);

                    var setParameterElements = new List<Element>();
                    foreach (var el in selectedElements)
                    {
                        // SetParameterValue reports whether it changed the element, and only
                        // changed elements are kept for the grid update.
                        var pIsChanged =
                            ParameterUtilsAc.SetParameterValue(el, guid2,
                                dateText);
                        if (pIsChanged) setParameterElements.Add(el);
                    }

                    // The transaction is ended and the grid refreshed only when at least one
                    // element changed. For example, with three selected elements of which one
                    // changed, only that one is refreshed. If none changed, the finally block ends
                    // the transaction with true.
                    if (!CollectionUtils.IsNullOrEmptyIList(setParameterElements))
                    {
                        EndTransaction();
                        var old_cols = AddToSelectedAndAllParametersIfNotExist(guid2, setParameterElements);
                        RefreshDataLIGHT(setParameterElements, new List<string> { guid2 }, old_cols);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                EndTransaction(true);
            }
        }

        ExecuteUpdater = true;
    }

    public void menuItemCunecoUpdateCCSClassifications_Click(object sender, EventArgs e)
    {
        var elements = BidDataUtils.GetSelectedElements(dataGridView);
        // Only null is checked here, so an empty selection still reaches the web retrieval.
        if (elements != null)
        {
            // The classification form is never shown in this path. It only fetches its entries
            // from the web and turns them into a DataTable.
            var frm = new FormCCSSpaceFunctionClassification(BidDataHolder.DocumentHolder.UiApp,
                LibraryLocation,
                GlobalParameters.File_CCSSpaceFunctionClassification);
            frm.InitBidBrowser = false;
            frm.RetrieveDataFromWeb();
            if (frm.UniformatEntries != null && frm.UniformatEntries.Count > 0)
            {
                var dt = frm.FormDataTableFromEntries(frm.UniformatEntries);
                var kks = new List<ElementDataRow>();
                // Only spatial elements whose class code parameter holds a non-blank string are
                // looked up in the table.
                foreach (var el in elements)
                    if (el != null && el is SpatialElement)
                    {
                        var param =
                            ParameterUtilsAc.GetParameter(el, GlobalParameters.column_CCSSpaceClassCode);
                        if (param != null && param.StorageType == StorageType.String &&
                            param.HasValue && !string.IsNullOrEmpty(param.AsString().Trim()))
                        {
                            // The trimmed code is quoted for DataTable.Select with single quotes
                            // doubled, so A'1 gives the filter [column] = 'A''1'. Only the first
                            // matching row is used.
                            var filter = string.Format("[{0}] = '{1}'",
                                GlobalParameters.column_CCSSpaceClassCode,
                                param.AsString().Trim().Replace("'", "''"));
                            var afds = dt.Select(filter);
                            if (afds != null && afds.Count() > 0) kks.Add(new ElementDataRow(el, afds[0]));
                        }
                    }

                // Elements without a matching row are left out, and the shared parameter step is
                // skipped when nothing matched.
                if (kks != null && kks.Count > 0) CreateSharedParametersForCCSS(kks);
            }
        }
    }


    public void menuItemCunecoCCSSpaceFunctionClassification_Click(object sender, EventArgs e)
    {
        // Both CCS handlers open the same dialog and differ only in the fromWeb flag passed to it.
        TaskExecutor.ExecuteTaskModalOrModless(() => InvokeCCSSpaceFunctionClassification(true), ModelessDomainName);
    }

    public void menuItemCCSSpaceFunctionClassification_Click(object sender, EventArgs e)
    {
        TaskExecutor.ExecuteTaskModalOrModless(() => InvokeCCSSpaceFunctionClassification(false), ModelessDomainName);
    }

    public void InvokeCCSSpaceFunctionClassification(bool fromWeb)
    {
        var frm = new FormCCSSpaceFunctionClassification(BidDataHolder.DocumentHolder.UiApp,
            LibraryLocation, GlobalParameters.File_CCSSpaceFunctionClassification);
        frm.FromWeb = fromWeb;
        // The shared parameters are created only after OK with a selected row list.
        if (frm.ShowDialog() == DialogResult.OK && frm.selectedRow != null)
            CreateSharedParametersForCCSS(frm.selectedRow);
    }

    public void CreateSharedParametersForCCSS(List<ElementDataRow> elementDataRowList)
    {
        // An empty or null list shows the "no selected elements" message at the end of this method
        // instead.
        if (elementDataRowList != null && elementDataRowList.Count > 0)
        {
            // The set collects the distinct categories of the row elements that allow bound
            // parameters. A row that throws while its category is checked is skipped.
            var cats = new CategorySet();
            foreach (var elementDataRow in elementDataRowList)
                try
                {
                    if (elementDataRow != null && elementDataRow.element != null &&
                        elementDataRow.element.Category != null &&
                        elementDataRow.element.Category.AllowsBoundParameters &&
                        !cats.Contains(elementDataRow.element.Category))
                        cats.Insert(elementDataRow.element.Category);
                }
                catch
                {
                }

            // Nothing happens, and no message is shown, when no category qualifies or no form
            // named "MODIFY2_TEST" is open.
            if (cats != null && cats.Size > 0)
            {
                var form = FormUtilities.GetFormOpen("MODIFY2_TEST");

                if (form != null)
                {
                    Transaction trans = null;
                    // The method opens its own Transaction only for a modeless form. Revit starts
                    // a SubTransaction only inside an open Transaction, so in the modal case one
                    // must already be open on the document.
                    if (!form.Modal)
                    {
                        trans = new Transaction(BidDataHolder.DocumentHolder.CurrentProjectDocument);
                        trans.Start(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                    }

                    var subTrans = new SubTransaction(BidDataHolder.DocumentHolder
                        .CurrentProjectDocument);
                    subTrans.Start();
                    try
                    {
                        //Create shared parameters
                        var definitions = new Dictionary<string, SharedParameters.Definition>();
                        // One text parameter per column except GUID and ID; as on the CCS row
                        // path, the class and description columns are type parameters.
                        foreach (DataColumn dataColumn in elementDataRowList[0].dataRow.Table.Columns)
                            if (!dataColumn.ColumnName.Equals(GlobalParameters.column_GUID) &&
                                !dataColumn.ColumnName.Equals(GlobalParameters.column_ID))
                                definitions[dataColumn.ColumnName] = new SharedParameters.Definition(dataColumn.ColumnName,
                                    SpecTypeId.String.Text, cats, GroupTypeId.Data,
                                    !(dataColumn.ColumnName.Equals(GlobalParameters.column_CCSClassCodeAndDescription) ||
                                      dataColumn.ColumnName.Equals(GlobalParameters.column_CCSSubClassCodeAndDescription) ||
                                      dataColumn.ColumnName.Equals(GlobalParameters.column_CCSSpaceMainClassDescription)), false);

                        // The file name string is passed as given, with override allowed and the
                        // general file not used. This differs from the flags of the
                        // single-parameter path above.
                        SharedParameters.CreateSharedParametersNew(
                            BidDataHolder.DocumentHolder.CurrentProjectDocument,
                            "C_S_P.txt", AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                            definitions, false, true, false, false);
                        var sb = SharedParameters.CreatedParameters;
                        // The names of parameters that already existed are read and discarded
                        // here, and only new ones are reported.
                        _ = SharedParameters.ExistingParameters;
                        var mess = string.Empty;
                        var addMess = false;
                        // When nothing new was created, no question is asked and result stays
                        // true, so the values are still written to the existing parameters.
                        if (string.IsNullOrEmpty(sb))
                        {
                            sb += " - \n";
                            addMess = true;
                        }

                        mess += string.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), sb);
                        var result = true;
                        if (!string.IsNullOrEmpty(mess) && !addMess)
                            if (MessageBox.Show(mess, AppDomainUtils.ConfigAppDomain.GetComponentName(),
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                                result = false;

                        // Cancel in the dialog rolls back the sub-transaction and the method's own
                        // transaction, then returns before any column is added or width adjusted.
                        if (!result)
                        {
                            subTrans.RollBack();
                            if (!form.Modal && trans != null &&
                                trans.GetStatus() == TransactionStatus.Started)
                                trans.RollBack();

                            return;
                        }

                        //Write parameters to elements

                        var cols = new List<string>();
                        // Every row writes its own table's columns except GUID and ID, and only
                        // into parameters with string storage. An empty cell, including DBNull,
                        // writes "". An exception on one cell only skips that cell.
                        foreach (var elementDataRow in elementDataRowList)
                            foreach (DataColumn dataColumn in elementDataRow.dataRow.Table.Columns)
                                if (!dataColumn.ColumnName.Equals(GlobalParameters.column_GUID) &&
                                    !dataColumn.ColumnName.Equals(GlobalParameters.column_ID))
                                    try
                                    {
                                        if (!cols.Contains(dataColumn.ColumnName))
                                            cols.Add(dataColumn.ColumnName);
                                        var param = ParameterUtilsAc.GetParameter(elementDataRow.element,
                                            dataColumn.ColumnName);
                                        if (param != null && param.StorageType == StorageType.String)
                                            if (!string.IsNullOrEmpty(elementDataRow.dataRow[dataColumn].ToString()))
                                                param.Set(elementDataRow.dataRow[dataColumn].ToString());
                                            else
                                                param.Set("");
                                    }
                                    catch
                                    {
                                    }

                        // The sub-transaction is committed first. The outer one is committed only
                        // if this method started it and it is still in the Started state.
                        subTrans.Commit();
                        if (!form.Modal && trans != null &&
                            trans.GetStatus() == TransactionStatus.Started)
                            trans.Commit();

                        {
                            var els = new List<Element>();
                            foreach (var elementDataRow in elementDataRowList)
                                if (elementDataRow != null && elementDataRow.element!=null)
                                    els.Add(elementDataRow.element);
                            // The columns are registered from the first row's table, the same
                            // column set the definitions were built from. A failing column is
                            // skipped.
                            foreach (DataColumn dataColumn in elementDataRowList[0].dataRow.Table.Columns)
                                if (!dataColumn.ColumnName.Equals(GlobalParameters.column_GUID) &&
                                    !dataColumn.ColumnName.Equals(GlobalParameters.column_ID))
                                    try
                                    {
                                        AddToSelectedAndAllParametersIfNotExist(dataColumn.ColumnName, els);
                                    }
                                    catch (Exception)
                                    {
                                    }

                            try
                            {
                                // The refresh covers the row elements and every written column
                                // name. Its errors are swallowed, because the model changes are
                                // already committed at this point.
                                RefreshDataLIGHT(els,
                                    cols, false);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any other failure rolls back whichever of the two levels is still
                        // started. The exception is not shown.
                        if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                            subTrans.RollBack();
                        if (!form.Modal && trans != null &&
                            trans.GetStatus() == TransactionStatus.Started)
                            trans.RollBack();
                    }

                    // Column widths are refit after success or failure, but not after Cancel,
                    // which returns earlier.
                    DgvUtils.SetAutoColumnWidths(dataGridView);
                }
            }
        }
        else
        {
            MessageBox.Show(Ac.Mui.Localization.GetString("messageNoSelectedElementsInTable"),
                AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }
}
