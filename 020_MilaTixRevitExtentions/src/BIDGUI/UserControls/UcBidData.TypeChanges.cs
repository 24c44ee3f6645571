/*
 * Context-menu handlers for the bid data grid control. They change the types of the selected model
 * elements, rename types from parameter values, calculate an orientation value, draw area
 * boundaries and create or update a schedule. Most public "_Click" handlers only pass a delegate
 * for their matching "Task" method to TaskExecutor.ExecuteTaskModalOrModless with
 * ModelessDomainName. Each Task method sets ExecuteUpdater to false first and back to true at the
 * end, and usually reads the elements from BidDataUtils.GetSelectedElements(dataGridView). Model
 * edits happen between StartTransaction and EndTransaction(false, false) on the success path, and
 * a finally always calls EndTransaction(true, false). After a change, the grid is refreshed either
 * for the changed elements only or for all data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using MilaTix.CommonControls;
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.ExtentionClasses;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.StorageClasses;
using MilaTix.Revit.Extentions.BID;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using MilaTix.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration;
using MilaTix.Revit.Extentions.BIDGUI.Forms;
using MilaTix.Revit.Extentions.BIDGUI.Forms.NamingConfiguration;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.BIDModifications.ModifyMechanicalAndElectricalMepInstances;
using MilaTix.Revit.Extentions.Common;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Revit.Extentions.Common.Views;
using MilaTix.Revit.Extentions.Forms;
using MilaTix.Revit.Extentions.Migrate2013.Schedules;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using MilaTix.Utilities.NumberingConfiguration;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
  public partial class UcBidData : UserControl
  {
    #region Methods

    #region Public Methods

    #region Element Modifications

    #region Change Type

    /// <summary>
    /// Replaces the type of the selected family instances with one picked in CategoryBrowserForm.
    /// For each instance, the values of the parameters shown in the selected grid columns are saved
    /// before the type change and written back by name afterwards. Nothing is changed when the
    /// selection is empty, when CheckIfChangeTypeIsAvailable rejects it, when the dialog is
    /// cancelled or when no type id comes back.
    /// </summary>
    public void menuItemReplaceType_ClickTask(object sender, EventArgs e)   
    {
      // Held false while this method edits the model. The catch reports every exception, so the
      // reset after the finally is always reached.
      ExecuteUpdater = false;
      try
      {    
        var selElements = BidDataUtils.GetSelectedElements(dataGridView);
        if (selElements != null && selElements.Count > 0)
        {                                    
          // Column names are read before any dialog opens, so the restored parameters are the ones
          // the user had selected in the grid.
          var selectedColumns = DgvUtils.GetSelectedColumnsNames(dataGridView);           
          if (ElementInfoUtils.CheckIfChangeTypeIsAvailable(selElements))
          {
            // Sets the browser up for a plain type swap: no keep-dimensions option, no edit-family
            // button, only OK and Close.
            var frmRepl = new CategoryBrowserForm(null);
            frmRepl.ShowKeepOldDimensionsCheckBox(false);
            frmRepl.buttonEditFamilySetVisible(false);
            frmRepl.buttonCloseVisible(true);
            frmRepl.buttonOkVisible(true);                  
            // The browser is filtered by the category of the first selected element and applies to
            // the whole selection, which CheckIfChangeTypeIsAvailable has just accepted.
            frmRepl.InitializeForTypeChange(DocumentHolder.UiApp, selElements[0].Category.Id, selElements);
            frmRepl.Text = Localization.GetString("menuItemReplaceElement");                      
            if (frmRepl.ShowDialog() == DialogResult.OK)
            {
              // The transaction opens as soon as OK is pressed, before the null check on
              // SelectedElementId, so even a null result leaves through the finally's
              // EndTransaction(true, false).
              StartTransaction(sender.ToString());
              if (frmRepl.SelectedElementId != null)
              {
                // Shows the progress window only if it is not already up, so an outer caller's
                // window is reused.
                if (!ProgressBar.Progress.IsShown) 
                  ProgressUtilities.Show(Localization.GetString("globalCaptionProceedingData"), true);
                List<ParameterInformation> paramListEl = null;
                var wasModified = false;
                // Elements for which IsValidType fails, or that already use the chosen symbol, are
                // skipped, so wasModified stays false unless at least one type really changes.
                foreach (var el in selElements)
                  if (el.IsValidType(frmRepl.SelectedElementId) && ((FamilyInstance)el).Symbol.Id != frmRepl.SelectedElementId)
                  {
                    // Parameter values are captured before ChangeTypeId and restored right after
                    // it, one element at a time, so each instance gets back its own values rather
                    // than another element's.
                    paramListEl = ParameterInformation.SaveParameters((FamilyInstance)el, selectedColumns);   
                    el.ChangeTypeId(frmRepl.SelectedElementId);
                    ParameterInformation.RestoreParameterByName((FamilyInstance)el, paramListEl);
                    wasModified = true;
                  }
                // When no element changed, there is no commit and no refresh; only the finally and
                // the trailing Hide run.
                if (wasModified)
                {
                  EndTransaction(false, false);
                  // The light refresh only re-reads the selected elements, because only their
                  // types were touched.
                  RefreshDataLightByUpdatingInfoAndSavedParameters(selElements);
                  ProgressUtilities.Hide(true);              
                }                   
              }
            }
          }
        }
      }
      catch (Exception ex) { MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true); }
      finally {EndTransaction(true, false);}
      // Hide runs on every path, including after an exception or a cancelled dialog, so a progress
      // window shown above never stays open.
      ProgressUtilities.Hide(true);            
      ExecuteUpdater = true;
    }

    /// <summary>
    /// Runs the mapping variant of the type replacement through the task executor in the modeless
    /// domain.
    /// </summary>
    public void menuItemReplaceElementWithMapping_Click(object sender, EventArgs e)
    {
      MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate { menuItemReplaceElementWithMapping_ClickTask(sender, e); }, ModelessDomainName);
    }
    /// <summary>
    /// Like the plain replacement, but first splits the selection into valid and invalid elements
    /// and lets the user map old parameters to the new symbol's parameters. It then copies only the
    /// chosen parameters across the type change.
    /// </summary>
    public void menuItemReplaceElementWithMapping_ClickTask(object sender, EventArgs e)
    {
      ExecuteUpdater = false;
      try
      {
        var selElements = BidDataUtils.GetSelectedElements(dataGridView);        
        if (selElements != null && selElements.Count > 0)
        {
          List<Element> invalidElementsForChange = new List<Element>();
          // CheckIfChangeTypeIsAvailable returns the usable elements and fills
          // invalidElementsForChange with the rest.
          var validElementsForChange = ElementInfoUtils.CheckIfChangeTypeIsAvailable(selElements, ref invalidElementsForChange);
          if (!CollectionUtils.IsNullOrEmptyIList(invalidElementsForChange))
          {
            // If every selected element is invalid, there is only an information message. If just
            // some are invalid, the user may open a report of them. In both cases the valid ones
            // still go on to the browser below.
            if (invalidElementsForChange.Count == selElements.Count)
              MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectedElementsAreNotValidForTypeChange"), MessageBoxIcon.Information, true);
            else if (MessageBoxUtilities.ShowMessageYesNo(Localization.GetString("messageInvalidElementsForElementChangeFound"), MessageBoxIcon.Information, true) == DialogResult.Yes)
              FormLoggerReportForInvalidTypeChangeElements(invalidElementsForChange);
          }

          if (!CollectionUtils.IsNullOrEmptyIList(validElementsForChange))
          {            
            CategoryBrowserForm frmRepl = new CategoryBrowserForm(null);
            frmRepl.ShowKeepOldDimensionsCheckBox(false);
            frmRepl.buttonEditFamilySetVisible(false);
            frmRepl.buttonCloseVisible(true);
            frmRepl.buttonOkVisible(true);
            // The browser is initialised from the valid elements only, taking the category of the
            // first of them.
            frmRepl.InitializeForTypeChange(DocumentHolder.UiApp, validElementsForChange[0].Category.Id, validElementsForChange);
            frmRepl.Text = Localization.GetString("menuItemReplaceElement");
            if (frmRepl.ShowDialog() == DialogResult.OK)
            {
              if (frmRepl.SelectedElementId != null)
              {
                // Mapping sources come from all selected elements, not just the valid ones.
                List<ParameterInfo> parametersForMapping = ParameterInfo.ExtractParametersFromElements(selElements, true);
                // Anything other than a FamilySymbol under the chosen id gives null here and ends
                // the command without opening a transaction.
                var newTypeSymbol = CollectorUtils.GetElement(DocumentHolder.CurrentProjectDocument, frmRepl.SelectedElementId) as FamilySymbol;
                if (newTypeSymbol != null)
                {
                  // With no parameters on the new symbol there is nothing to map to, so the
                  // mapping form is not shown.
                  List<ParameterInfo> parametersFromSymbol = ParameterInfo.ExtractParametersFromSymbol(DocumentHolder.CurrentProjectDocument, newTypeSymbol, true, true);
                  if (!CollectionUtils.IsNullOrEmptyIList(parametersFromSymbol))
                  {
                    using (var frmSelectParametersAndMapping = new SelectParametersAndMappingForm(parametersForMapping, parametersFromSymbol))                                        
                    {
                      frmSelectParametersAndMapping.Text = Localization.GetString("buttonSelectParameters");
                                          
                      // Hooks key presses in the available-parameters grid to a DgvUtils handler
                      // keyed on the Description field.
                      DgvUtils commonDataGridHandler = new DgvUtils();
                      commonDataGridHandler.KeyFieldName = @"Description";
                      frmSelectParametersAndMapping.dgAvailable.KeyPress += commonDataGridHandler.DataGridView_SetCurrentCell;

                      frmSelectParametersAndMapping.ShowDialog();
                      if (frmSelectParametersAndMapping.DialogResult == DialogResult.OK)
                      {
                        var selectedParameters = frmSelectParametersAndMapping.SelectedParameters;
                        // Here the transaction opens only after the mapping form is confirmed, so
                        // cancelling either dialog never starts one.
                        StartTransaction(sender.ToString());
                        if (!ProgressBar.Progress.IsShown)
                          ProgressUtilities.Show(Localization.GetString("globalCaptionProceedingData"), true);

                        bool wasModified = false;
                        // The loop walks the whole selection, including elements reported as
                        // invalid; IsValidType and the symbol comparison decide which ones
                        // actually change.
                        foreach (var el in selElements)
                        {
                          if (el.IsValidType(frmRepl.SelectedElementId) && ((FamilyInstance)el).Symbol.Id != frmRepl.SelectedElementId)
                          {
                            // Only the parameters chosen in the mapping form are saved, and they
                            // are restored only when at least one value was captured for that
                            // element.
                            var parameterInfoList = ParameterInfo.SaveParameters(el, selectedParameters);
                            el.ChangeTypeId(frmRepl.SelectedElementId);
                            if (!CollectionUtils.IsNullOrEmptyIList(parameterInfoList))
                              ParameterInfo.RestoreParameters(el, parameterInfoList);

                            wasModified = true;
                          }
                        }
                        if (wasModified)
                        {
                          EndTransaction(false, false);
                          RefreshDataLightByUpdatingInfoAndSavedParameters(selElements);
                          ProgressUtilities.Hide(true);
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true);
      }
      finally
      {
        EndTransaction(true, false);
      }
      ProgressUtilities.Hide(true);
      ExecuteUpdater = true;
    }

    /// <summary>
    /// Builds one report row per invalid element, with a localized message formatted with its Name
    /// and Id, and shows it in LoggerByDataTable. Null elements and elements with InvalidElementId
    /// are left out. An exception on one element is ignored so the rest are still reported. The
    /// window opens only when at least one row was built.
    /// </summary>
    public void FormLoggerReportForInvalidTypeChangeElements(List<Element> invalidElementsForChange)
    {
      try
      {
        if (!CollectionUtils.IsNullOrEmptyIList(invalidElementsForChange))
        {
          List<ElementAndMessage> invalidElements = new List<ElementAndMessage>();
          foreach (var invalidElement in invalidElementsForChange)
          {
            try
            {
              if (invalidElement != null && invalidElement.Id != ElementId.InvalidElementId)
                invalidElements.Add(new ElementAndMessage(string.Format(Localization.GetString("messageElementIsInvalidForTypeChange"), invalidElement.Name, invalidElement.Id), invalidElement));
            }
            catch { }
          }

          if (!CollectionUtils.IsNullOrEmptyIList(invalidElements))
          {
            LoggerByDataTable.WriteLines(invalidElements);
            LoggerByDataTable.Show(Localization.GetString("labelInvalidChangeTypeElementsReport"), true);
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Runs the type rename through the task executor in the modeless domain.
    /// </summary>
    public void menuItemRenameTypeNameByConfiguration_Click(object sender, EventArgs e)
    {
      MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate { menuItemRenameTypeNameByConfiguration_ClickTask(sender, e); }, ModelessDomainName);
    }
    /// <summary>
    /// Renames the types of the selected elements. The new name is built from the values of
    /// parameters chosen in FormNamingConfiguration, each wrapped in its configured prefix and
    /// postfix. Each type is renamed once, and names repeated within the same category and family
    /// get a counter suffix.
    /// </summary>
    public void menuItemRenameTypeNameByConfiguration_ClickTask(object sender, EventArgs e)
    {
      ExecuteUpdater = false;
      try
      {
        List<Element> selElements = BidDataUtils.GetSelectedElements(dataGridView);
        if (!CollectionUtils.IsNullOrEmptyIList(selElements))
        {
          // Only parameters common to every selected element are offered; if there are none, the
          // else branch below shows a message and nothing else happens.
          List<ParameterInfo> commonParameters = ParameterInfo.ExtractCommonParametersFromElements(selElements, true);
          if (!CollectionUtils.IsNullOrEmptyIList(commonParameters))
          {
            // Each common parameter is wrapped with an empty prefix and postfix, which the naming
            // form lets the user fill in.
            List<ParameterInfoRename> parameterInfoRenameList = new List<ParameterInfoRename>();
            foreach (var pInfo in commonParameters)
              parameterInfoRenameList.Add(new ParameterInfoRename("", "", pInfo));

            if (!CollectionUtils.IsNullOrEmptyIList(parameterInfoRenameList))
            {
              FormNamingConfiguration frm = new FormNamingConfiguration(
                MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(GetTypeNamingConfigFileNameByCategories()));
              frm.AllParameters = parameterInfoRenameList;              
              frm.InitializeData();
              if (frm.ShowDialog() == DialogResult.OK)
              {
                if (frm.SelectedParametersForNumbering != null && frm.SelectedParametersForNumbering.Count > 0)
                {
                  List<ParameterInfoRename> paramsRenameList = frm.SelectedParametersForNumbering;
                  // renamedTypes lets several selected instances of one type rename it just once,
                  // using the values of the first such instance in selection order.
                  List<ElementId> renamedTypes = new List<ElementId>();
                  // Counts how often each category + family + name key has already been given, to
                  // build the duplicate suffix.
                  Dictionary<string, int> numberingForDuplicates = new Dictionary<string, int>();

                  StartTransaction(sender.ToString());

                  ProgressUtilities.Show(Localization.GetString("globalCaptionProceedingData"), true);
                  // The counter covers the whole selection and advances once per element,
                  // including skipped ones.
                  ProgressUtilities.InitCounter(selElements.Count);

                  bool isModified = false;
                  foreach (var el in selElements)
                  {
                    // Elements from linked documents are skipped, since their types belong to
                    // another document.
                    if (!DocumentUtils.IsElementLinked(el, DocumentHolder.CurrentProjectDocument))
                    {
                      var typeElID = ElementInfoUtils.GetElementTypeId(el);
                      if (typeElID != ElementId.InvalidElementId && !renamedTypes.Any(x => x == typeElID))     
                      {
                        string typeName = string.Empty;
                        foreach (var pInfo in paramsRenameList)
                        {
                          // Values are read from the selected element itself. A parameter missing
                          // on it adds nothing, not even its prefix and postfix.
                          Parameter pr = ParameterInfo.GetParameter(el, pInfo.ParameterInfo);
                          if (pr != null)
                            typeName += pInfo.Prefix + ParameterUtilsAc.GetParameterValueString(pr) + pInfo.Postfix;
                        }

                        // A blank name leaves the type unrenamed and not recorded, so a later
                        // instance of the same type may still supply a name.
                        if (!string.IsNullOrWhiteSpace(typeName))
                        {
                          try
                          {
                            var t = ElementInfoUtils.GetElementType(el);
                            if (t != null)
                            {
                              // The key uses the name before any suffix. For example, three types
                              // of one family that all evaluate to "A" become "A", "A 1" and "A
                              // 2", with the count going 1, 2, 3.
                              string key = (t.Category != null ? t.Category.Id.ToString() : "") +  ElementInfoUtils.GetFamilyName(t) + typeName;
                              if (numberingForDuplicates.ContainsKey(key))                              
                                typeName += " " + numberingForDuplicates[key].ToString();                              
                              
                              // The type is recorded before the Name assignment, so a rename that
                              // throws and is swallowed below is not tried again for another
                              // instance.
                              renamedTypes.Add(typeElID);
                              t.Name = typeName;
                              isModified = true;
                              if (!numberingForDuplicates.ContainsKey(key))
                              {
                                numberingForDuplicates.Add(key, 1);
                              }
                              else
                              {
                                numberingForDuplicates[key] += 1;
                              }
                            }
                          }
                          catch { }
                        }
                      }
                    }
                    ProgressUtilities.IncrementProgressCounter();
                  }
                  if (isModified)
                  {
                    EndTransaction(false, false);
                    // All data is refreshed rather than just the selection, because a renamed type
                    // can also belong to rows that were not selected.
                    RefreshAllDataByUpdatingInfoAndSavedParameters();
                    ProgressUtilities.Hide(true);
                  }
                }
              }
            }
          }
          else
            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoCommonParametersInSelectedElements"), MessageBoxIcon.Information, true);
        }
      }
      catch(Exception ex) { MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true); }
      finally {EndTransaction(true, false);}
      ProgressUtilities.Hide(true);
      ExecuteUpdater = true;
    }
    #endregion Rename

    /// <summary>
    /// Picks the naming configuration file. A single non-null category gives a per-category name,
    /// for example "Doors" gives "TypeNamingConfiguration__Doors.xml" (the two string pieces add
    /// two underscores). No categories or several categories fall back to the default file.
    /// </summary>
    public string GetTypeNamingConfigFileNameByCategories()
    {
      string ret = "TypeNamingConfiguration_Default.xml";
      if (BidDataHolder.Categories != null && BidDataHolder.Categories.Count == 1 && BidDataHolder.Categories[0] != null)
        ret = "TypeNamingConfiguration_" + "_" + BidDataHolder.Categories[0].Name + ".xml";
      return ret;
    }

    #region Change Type

    /// <summary>
    /// Runs the same-family type change through the task executor in the modeless domain.
    /// </summary>
    public void menuItemChangeType_Click(object sender, EventArgs e)
    {
      MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate { menuItemChangeType_ClickTask(sender, e); }, ModelessDomainName);
    }
    /// <summary>
    /// Switches the selected instances to another type of the same family, picked from a sorted
    /// single-row list. Unlike the replacement commands, no parameter values are saved or restored.
    /// </summary>
    public void menuItemChangeType_ClickTask(object sender, EventArgs e)
    {
      ExecuteUpdater = false;
      try
      {
        var selElements = BidDataUtils.GetSelectedElements(dataGridView);
        if (selElements != null && selElements.Count > 0)
        {          
          Family fam = null;
          // Besides checking the selection, this overload returns the shared family through fam; a
          // null family ends the command.
          if (ElementInfoUtils.CheckIfChangeTypeIsAvailable(selElements, ref fam))
          {
            if (fam != null)
            {              
              // The table keeps each symbol's name for display and its ElementId for the change,
              // in the same row.
              DataTable dtSymbolInfo = new DataTable();
              dtSymbolInfo.Columns.Add("FamilySymbolName", typeof(string));
              dtSymbolInfo.Columns.Add("FamilySymbolId", typeof(ElementId));

              foreach (var symb in ElementInfoUtils.Symbols(fam))
                dtSymbolInfo.Rows.Add(symb.Name, symb.Id);
              
              if (dtSymbolInfo.Rows != null && dtSymbolInfo.Rows.Count > 0)
              {
                // Rows are shown sorted by symbol name through the DefaultView given to the form.
                dtSymbolInfo.DefaultView.Sort = "FamilySymbolName";
                FormShowData frmShowData = new FormShowData(dtSymbolInfo.DefaultView, "Change Family Type", 
                  DataGridViewSelectionMode.FullRowSelect, 
                  new[] { true, false }, new[] { 300 }, new[] { "Family Type", "" });
                // Double-click is enabled and multi-select switched off, so exactly one type is
                // meant to be chosen.
                frmShowData.EnableDoubleClick();
                frmShowData.dataGrid.MultiSelect = false;
                if (frmShowData.ShowDialog() == DialogResult.OK)
                {
                  DataGridViewSelectedRowCollection selRows = frmShowData.dataGrid.SelectedRows;
                  if (selRows != null && selRows.Count > 0)
                  {
                    ElementId symbolId = null;
                    // Takes the id from the first non-null selected row and ignores any others.
                    foreach (DataGridViewRow row in selRows)
                    {
                      if (row != null)
                      {
                        symbolId = (ElementId)row.Cells["FamilySymbolId"].Value;
                        break;
                      }
                    }

                    bool wasModified = false;
                    // The transaction opens only for a usable id; an invalid id ends the command
                    // with no model change.
                    if (symbolId != null && symbolId != ElementId.InvalidElementId)
                    {
                      StartTransaction(sender.ToString());
                      foreach (var el in selElements)
                      {
                        // Elements that are not FamilyInstance are skipped by the as-cast, as are
                        // instances already on the chosen symbol.
                        FamilyInstance fi = el as FamilyInstance;
                        if (fi != null && fi.Symbol.Id != symbolId)
                        {                                                 
                          el.ChangeTypeId(symbolId);
                          wasModified = true;
                        }
                      }
                    }
                    if (wasModified)
                    {
                      EndTransaction(false, false);
                      RefreshDataLightByUpdatingInfoAndSavedParameters(selElements);
                      ProgressUtilities.Hide(true);
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch(Exception ex) { MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true); }   
      finally {EndTransaction(true, false);}
      ProgressUtilities.Hide(true);
      ExecuteUpdater = true;
    }
    #endregion Change Type

    #region Change Nested Type    
    
    /// <summary>
    /// Runs the nested-type replacement through the task executor in the modeless domain.
    /// </summary>
    public void menuItemReplaceNestedType_Click(object sender, EventArgs e)
    {
      MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate { menuItemReplaceNestedType_Click_Task(sender, e); }, ModelessDomainName);
    }
    /// <summary>
    /// Hands the whole nested-type replacement to ReplaceNestedTypeCommand inside one transaction.
    /// There is no catch here, so an exception goes back to the caller after the finally has ended
    /// the transaction and reset ExecuteUpdater.
    /// </summary>
    public void menuItemReplaceNestedType_Click_Task(object sender, EventArgs e)
    {
      ExecuteUpdater = false;

      try
      {
      // When the sender's text contains "datagrid" in any letter case, the localized menu caption
      // names the transaction instead of that text.
      StartTransaction(sender.ToString().ToLower().Contains("datagrid") ? Localization.GetString("menuItemReplaceNestedType") : sender.ToString());
      // Commits and fully refreshes only when ReplaceNestedType reports success; otherwise the
      // finally ends the transaction with true.
      if (ReplaceNestedTypeCommand.ReplaceNestedType(DocumentHolder.UiApp, dataGridView))
      {
        EndTransaction(false, false);
        RefreshAllDataByUpdatingInfoAndSavedParameters(); 
      }
      }
      finally
      {
        EndTransaction(true, false);
        ExecuteUpdater = true;
      }
    }
    #endregion Nested Type        
    #endregion Element Modifications

    #region Copy Parameters

    /// <summary>
    /// Runs the orientation calculation through the task executor in the modeless domain.
    /// </summary>
    public void menuItemCalculateOrientationConf_Click(object sender, EventArgs e)
    {
      MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate { menuItemCalculateOrientationConf_ClickTask(sender, e); }, ModelessDomainName);
    }
    /// <summary>
    /// Computes an orientation value for elements and writes it into a text parameter. The
    /// parameter name, category and element list come from the grid through
    /// CopyHostElementMarkGetDataFromDataGridREFACTORED, limited to string parameters. When that
    /// call returns false, nothing else runs except resetting ExecuteUpdater. Exceptions are
    /// swallowed without a message.
    /// </summary>
    public void menuItemCalculateOrientationConf_ClickTask(object sender, EventArgs e)
    {
      ExecuteUpdater = false;      
      string pName = null;
      List<Element> elementList = null;
      DataGridView dataGrid = dataGridView;
      bool isSimpleMark = false;
      Category cat = null;
      if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isSimpleMark, ref cat, ref pName, ref elementList, ref dataGrid, DocumentHolder.CurrentProjectDocument, StorageType.String))
      {
        try
        {
          StartTransaction(sender.ToString());
          if (isSimpleMark)
            pName = Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter(DocumentHolder.CurrentProjectDocument, cat, "", SpecTypeId.String.Text);
          if (!string.IsNullOrWhiteSpace(pName))
          {
            // A single element widens the run to every element of the category held in
            // BidDataHolder.
            if (elementList.Count == 1)
              elementList = BidDataHolder.GetAllElementsAsElementsForCategory(cat.Id.IntOrLong());
            if (elementList != null && elementList.Count > 0)
            {
              CalculateOrientationConfig orientationConfiguration = CalculateOrientationConfig.GetConfiguration();                            
              CalculateOrientationForm cfgModal = new CalculateOrientationForm {Title = Localization.GetString("menuItemCalculateOrientationConf"), DataContext = orientationConfiguration};              
              // The WPF dialog edits the orientation configuration in place through DataContext,
              // so the confirmed settings are what the loop below uses.
              if (cfgModal.ShowDialog().Value)
              {
                List<Element> calculatedElements = new List<Element>();
                foreach (Element e1 in elementList)
                {
                  // Only elements for which CalculateElementOrientation returns true are
                  // collected, and only those are refreshed.
                  if (OrientationServices.CalculateElementOrientation(e1, orientationConfiguration, pName))
                    calculatedElements.Add(e1);
                }
                if (calculatedElements != null && calculatedElements.Count > 0)
                {
                  EndTransaction(false, false);
                  // The target parameter is added as a grid column if it was missing, and wasAdded
                  // tells RefreshDataLIGHT whether the column set changed.
                  bool wasAdded = AddToSelectedAndAllParametersIfNotExist(pName, calculatedElements);
                  RefreshDataLIGHT(calculatedElements, new List<string>{pName}, wasAdded);
                }
              }
            }
          }
        }
        catch{}
        finally{EndTransaction(true, false);}
      }                                
      ExecuteUpdater = true;
    }     
    
    #endregion Copy Parameters

    #region Area Boundary

    /// <summary>
    /// Runs the area boundary drawing through the task executor in the modeless domain.
    /// </summary>
    public void menuItemDrawAreaBoundaries_Click(object sender, EventArgs e)
    {
      MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate { menuItemDrawAreaBoundaries_Click_Task(sender, e); }, ModelessDomainName);
    }
    /// <summary>
    /// Draws area boundary curves for the selected elements through AreaManager in one transaction.
    /// The success path runs only when the result is Result.Succeeded; other results and
    /// exceptions, which are swallowed, leave only the finally call.
    /// </summary>
    public void menuItemDrawAreaBoundaries_Click_Task(object sender, EventArgs e)
    {
      ExecuteUpdater = false;
      try
      {
        AreaManager areaManager = new AreaManager(DocumentHolder.CurrentProjectDocument);
        List<Element> selElements = BidDataUtils.GetSelectedElements(dataGridView);
        if (selElements != null && selElements.Count > 0)
        {
          StartTransaction(sender.ToString());
          var success = areaManager.DrawAreaBoundaryCurves(selElements);
          if (success == Autodesk.Revit.UI.Result.Succeeded)
            EndTransaction(false, false);
        }
      }
      catch {}
      finally {EndTransaction(true, false);}      
      ExecuteUpdater = true;
    }

    #endregion Area Boundary
    
    #region Create Schedule

    public void menuItemCreateSchedule_Click(object sender, EventArgs e)
    {
      MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate { menuItemCreateSchedule_ClickTask(sender, e); }, ModelessDomainName);
    }
    /// <summary>
    /// Creates or updates a schedule for the current bid view. Its grouping comes from the grid's
    /// group fields and its row filter from the tree node selected in treeView. The schedule is
    /// linked to the active saved configuration by a UID stored on it, so a later run updates the
    /// same schedule.
    /// </summary>
    public void menuItemCreateSchedule_ClickTask(object sender, EventArgs e)
    {
      ExecuteUpdater = false;      
      var selElements = BidDataUtils.GetSelectedElements(dataGridView);
      if (selElements != null && selElements.Count > 0)
      {
        // The schedule category is derived from BidDataHolder.Categories; no usable id means
        // nothing happens.
        var cId = ScheduleUtils.GetCategoryIdForSchedule(BidDataHolder.Categories);
        if (cId != null && cId != ElementId.InvalidElementId)
        {          
          // An empty selected-parameter list is filled from the saved form content before grouping
          // ids are resolved against it.
          if (BidDataHolder.SelectedParameters.Count == 0)
            BidDataHolder.SelectedParameters = FormContentController.LoadSelectedParameters();

          List<ElementId> groupIds = ParameterInfo.GetFieldsParametrIds(_groupFields, BidDataTableBuilder.BidDataBidGroupingConstants.GetBidGroupingParameterInfos(true), 
            BidDataHolder.SelectedParameters, BidDataHolder.AllParameters);
                    
          TreeNode checkedNode = treeView.SelectedNode;            
          var columnField = new List<BidBrowserTreeViewTag>();          
          // The row filter of the selected tree node becomes key/value pairs that
          // GetElementsAndPars uses to fill listOfElAndPars for the schedule.
          FilterAndSortControl.SetRowFilter(checkedNode, ref columnField);
          var listKeyValues4RowFilter = DataSetUtilities.GetKeyValueList4RowFilter(columnField);

          List<ElementAndParameter> listOfElAndPars = new List<ElementAndParameter>();                    
          GetElementsAndPars(selElements, listKeyValues4RowFilter, listOfElAndPars);           
                    
          string configUID = "";
          // A failure reading the active configuration leaves the UID or name empty rather than
          // stopping the command.
          try {if (FormMultiConfigurationController != null) configUID = FormMultiConfigurationController.GetActiveConfigurationUID();}
          catch{}

          string configName = "";
          try {if (FormMultiConfigurationController != null) configName = FormMultiConfigurationController.GetActiveConfigurationName();}
          catch{}
          // Without an active named configuration there is nowhere to store the link, so the
          // command stops. ExecuteUpdater is reset here because this return skips the last line.
          if (string.IsNullOrWhiteSpace(configName))
          {
            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoScheduleSavedConf"), MessageBoxIcon.Warning, true);                        
            ExecuteUpdater = true;
            return;
          }            

          ViewSchedule sc = null;
          if (!string.IsNullOrWhiteSpace(configName))
            sc = ScheduleInfoDataPersistance.GetScheduleByExtendedDataScheduleInfo(DocumentHolder.CurrentProjectDocument, configUID);
          ScheduleManager scheduleManager = new ScheduleManager();
          try
          {
            if (sc == null)
            {
              // The schedule is created before this method opens any transaction; the transaction
              // below only stores the link.
              ViewSchedule newSchedule = scheduleManager.CreateShedule(DocumentHolder.CurrentProjectDocument, cId, groupIds, listOfElAndPars, configName, IsModeless, null);
              if (!string.IsNullOrWhiteSpace(configName))
              {
                // A configuration without a UID gets a new GUID, which is saved to the
                // configuration and on the schedule so the lookup above finds it next time.
                if (string.IsNullOrWhiteSpace(configUID))
                  configUID = Guid.NewGuid().ToString();
                if (newSchedule != null && !string.IsNullOrWhiteSpace(configUID))
                {
                  StartTransaction(Localization.GetString("menuItemCreateUpdateSchedule"));
                  FormMultiConfigurationController.SetConfigurationUID(configUID);
                  ScheduleInfo prObj = new ScheduleInfo(configUID);
                  prObj.PersistOn(newSchedule);
                  // The document is regenerated and the active view refreshed before the
                  // transaction ends, so the changed schedule shows at once.
                  DocumentRefreshUtils.RegenerateWithRefreshActiveView(DocumentHolder.CurrentProjectDocument);
                  EndTransaction(false, false);
                }
              }              
            }
            else
            {
              StartTransaction(Localization.GetString("menuItemCreateUpdateSchedule"));
              // An existing schedule is updated in place with the current category, grouping and
              // filtered elements, rather than being recreated.
              scheduleManager.UpdateSchedule(DocumentHolder.CurrentProjectDocument, cId, groupIds, listOfElAndPars, sc, null);                
              DocumentRefreshUtils.RegenerateWithRefreshActiveView(DocumentHolder.CurrentProjectDocument);
              EndTransaction(false, false);               
            }
          }
          catch(Exception ex) { MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true); }
          finally {EndTransaction(true, false);}
        }
      }
      ExecuteUpdater = true;        
    }
    #endregion Create Schedule
    #endregion Public Methods
    #endregion Methods
  }
}
