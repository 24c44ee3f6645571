/*
 * Menu handlers of the bid data grid that either write computed values into a text parameter of
 * model elements (coordinates, framing location marks, areas, host marks, swing direction,
 * orientation, hand/flip state) or open a CategoryBrowserForm to replace curtain walls, doors or
 * windows. Each _Click handler only queues its _ClickTask twin through
 * TaskExecutor.ExecuteTaskModalOrModless under ModelessDomainName. The parameter-writing tasks
 * share one sequence: read the category, parameter name and elements from the grid, start a
 * transaction, resolve the parameter, widen the element set, write, then end the transaction and
 * refresh only the affected rows. The tasks switch ExecuteUpdater off while they run and back on
 * when they finish.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Utilities.Extensions;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls;

public partial class UcBidData:UserControl
{
    /// <summary>
    /// Passes the work to TaskExecutor.ExecuteTaskModalOrModless with ModelessDomainName, and the
    /// lambda forwards sender and e unchanged. Every _Click handler in this file has this same
    /// shape.
    /// </summary>
    public void menuItemCalculateCoordinatesProjectByEndPoint_Click(
        object sender, 
        System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
                    menuItemCalculateCoordinatesProjectByEndPoint_ClickTask(sender,e);
                
            }, ModelessDomainName);
        
    }

    /// <summary>
    /// Fixes the point choice to ProjectEndPoint. Other curve calculation types reach
    /// CalculateCoordinates only when it is called directly.
    /// </summary>
    public void menuItemCalculateCoordinatesProjectByEndPoint_ClickTask
        ( object sender, 
        System.EventArgs e)
    {
        CalculateCoordinates(MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CurveCalculationtype.ProjectEndPoint);
    }

    /// <summary>
    /// Writes a coordinate string for each element into the text parameter selected through the
    /// grid. The parameter name comes from CopyHostElementMarkGetDataFromDataGridREFACTORED. When
    /// that call reports canCreate2, it comes instead from
    /// InstaceTextParametersGetter.GetParameter, which is called only after StartTransaction. Only
    /// elements whose parameter exists, has text data type and accepts the value are kept for the
    /// refresh.
    /// </summary>
    public void CalculateCoordinates(MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CurveCalculationtype pointType)
    {
        // Stays off until the last line. Every path reaches the reset below, including a false
        // grid result and an exception swallowed by the empty catch.
        ExecuteUpdater = false;
        string mark = null;
        List<Autodesk.Revit.DB.Element> elements = null;
        var dataGrid = dataGridView;
        bool canCreate2 = false; Category othCategory = null;
        // Fills the category, the mark name and the element list by ref from the grid. A false
        // result skips the whole command without opening a transaction.
        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED
            ( out canCreate2, ref othCategory, ref mark, ref elements, ref dataGrid, DocumentHolder.CurrentProjectDocument, StorageType.String))
        {
            try
            {
                // The transaction caption is a localized resource string keyed by the menu item
                // name.
                StartTransaction(Ac.Mui.Localization.GetString
                ("menuItemCalculateCoordinates"));
                if (canCreate2)
                {
                    // When the grid allows creating a parameter, the name returned here replaces
                    // any mark the grid query supplied. The call passes an empty string as the
                    // third argument and requires text as the data type.
                    mark = MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter
                        (DocumentHolder.CurrentProjectDocument,
                        othCategory, 
                        string.Empty, 
                        Autodesk.Revit.DB.SpecTypeId.String.Text);
                }

                // A blank name leaves the transaction to the finally block without touching any
                // element.
                if (!string.IsNullOrWhiteSpace(mark))
                {
                    // An empty list from the grid means the whole category. A single element is
                    // also widened to the whole category by the next check, so one selected row
                    // only picks the category. Example: one selected row of a category becomes
                    // every element of that category held by BidDataHolder; three selected rows
                    // stay those three.
                    if (elements.Count == 0)
                    {
                        elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory.Id.IntOrLong());
                    }

                    if (elements.Count == 1)
                    {
                        elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory.Id.IntOrLong());
                    }

                    if (elements.Count > 0)
                    {
                        // Built once before the loop and reused for every element.
                        var calculateCoordinates = new MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates(DocumentHolder.UiApp,true);
                        List<Autodesk.Revit.DB.Element> elementList = new List<Autodesk.Revit.DB.Element>();
                      
                        foreach (var acElement in elements)
                        {

                            // The parameter is looked up by name on each element. Elements lacking
                            // it, or having a non-text parameter of that name, are skipped
                            // silently.
                            var param = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(acElement, mark );
                            if (param != null)
                            {
                                if (param.Definition.GetDataType() == Autodesk.Revit.DB.SpecTypeId.String.Text)
                                {
                                    // The coordinate text for the chosen point type is computed
                                    // here. The element is kept for the refresh only when Set
                                    // reports success.
                                    string x = calculateCoordinates.CalculateCoordinatess(acElement, pointType);
                                    if (param.Set(x))
                                        elementList.Add(acElement);
                                }
                            }
                        }
                        
                        #region Setup Shared Parameters
    
                        // Shared parameter setup runs after the write loop and inside the same
                        // transaction, whether or not any element changed. It uses the shared file
                        // exposed by InstaceTextParametersGetter and an empty definition
                        // dictionary.
                        var tools4RevitSharedFile =
                            MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter
                                .tools4RevitSharedFile;
    
 
                        System.Collections.Generic.Dictionary<string,
                            MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition> enStringDictionary =
                            new System.Collections.Generic.Dictionary<string,
                                MilaTix.Revit.Extentions.Utilities.SharedParameters.Definition>();
    
    
                        MilaTix.Revit.Extentions.Utilities.SharedParameters
                            .CreateSharedParametersNew(DocumentHolder.CurrentProjectDocument,
                                tools4RevitSharedFile, string.Empty,
                                enStringDictionary, false, true, false, false, false, false);
    
                        #endregion
                        // The success path ends the transaction before the grid is touched. It
                        // then adds the mark column to the selected and full parameter lists if
                        // missing. The returned flag tells RefreshDataLIGHT whether to update
                        // data, and only the changed elements and this one column are refreshed.
                        if (elementList != null && elementList.Count > 0)
                        {

                            EndTransaction(false, false);
                         bool updateData = this.AddToSelectedAndAllParametersIfNotExist(mark, elementList);
                         this.RefreshDataLIGHT(elementList , new List<string>(){mark},updateData);
                        }
                    }
                }
            }
			catch
			{
            }
			finally
            {
                // Runs on every path once StartTransaction was reached, including after the
                // success-path EndTransaction(false, false) and after any exception swallowed by
                // the empty catch.
                EndTransaction(true, false);
            }
        }
        ExecuteUpdater = true;

    }

    public void menuItemSetFramingLocationMarkStart_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemSetFramingLocationMarkStart_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }

    /// <summary>
    /// The start, plain and end location-mark items share SetFramingLocationMarkClick and differ
    /// only in the LocationMarkType they pass.
    /// </summary>
    public void menuItemSetFramingLocationMarkStart_ClickTask(object sender, System.EventArgs e)
    {
        SetFramingLocationMarkClick(MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.StructuralFramingGrids.LocationMarkType.StartLocationMark);
    }

    public void menuItemSetFramingLocationMark_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemSetFramingLocationMark_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }

    public void menuItemSetFramingLocationMark_ClickTask
        (
            object sender, 
            System.EventArgs e)
    {
        SetFramingLocationMarkClick(MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.StructuralFramingGrids.LocationMarkType.LocationMark);
    }

    public void menuItemSetFramingLocationMarkEnd_Click(
        object sender, 
        System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemSetFramingLocationMarkEnd_ClickTask( sender,e);
            } ,ModelessDomainName);

    }

    public void menuItemSetFramingLocationMarkEnd_ClickTask
     (
            object sender, 
            System.EventArgs e)
    {
        SetFramingLocationMarkClick(MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.StructuralFramingGrids.LocationMarkType.EndLocationMark);
    }

    /// <summary>
    /// Follows the same grid-driven flow as CalculateCoordinates, but the writing is delegated to
    /// StructuralFramingGrids.SetLocationMarks. That method receives the whole element list and the
    /// mark name and returns the elements it changed. Only the returned elements are refreshed.
    /// </summary>
    public void SetFramingLocationMarkClick(MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.StructuralFramingGrids.LocationMarkType locationMarkType)
    {
        ExecuteUpdater = false;
        string mark = null;
        List<Autodesk.Revit.DB.Element> elements = null;
        var dataGrid = dataGridView;
        bool canCreate = false;
        Category othCategory = null;
        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED
            (out canCreate, ref othCategory, ref mark, ref elements, ref dataGrid, DocumentHolder.CurrentProjectDocument, StorageType.String))
        {
            try
            {
                StartTransaction(Ac.Mui.Localization.GetString("menuItemSetFramingLocationMark"));
                if (canCreate)
                {
                    mark = MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter
                        (DocumentHolder.CurrentProjectDocument,
                            othCategory, 
                            string.Empty, 
                            Autodesk.Revit.DB.SpecTypeId.String.Text);
                }

                if (string.IsNullOrWhiteSpace(mark))
                {
                    // Returning here still runs the finally block below; the updater is switched
                    // back on first, as the reset after the finally is skipped.
                    ExecuteUpdater = true;
                    return;
                }

                // None or one element from the grid is widened to every element of the category
                // held by BidDataHolder. Two or more elements are used as selected.
                if (elements.Count == 0)
                {
                    elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory.Id.IntOrLong());
                }
                if (elements.Count == 1)
                {
                    elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory.Id.IntOrLong());
                }

                if (elements != null && elements.Count > 0)
                {
                    var structuralFramingGrids = new MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.StructuralFramingGrids(DocumentHolder.UiApp);
                    // The final true argument is passed unchanged. A null or empty return keeps
                    // the grid as it is and leaves the transaction to the finally block.
                    var elementList = structuralFramingGrids.SetLocationMarks(
                            elements, mark, locationMarkType,true);
                    if (elementList != null && elementList.Count > 0)
                    {
                        EndTransaction(false, false);
                        var updateData = this.AddToSelectedAndAllParametersIfNotExist(mark, elementList);
                         this.RefreshDataLIGHT(elementList,new List<string>(){mark},updateData);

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
        }

        ExecuteUpdater = true;

    }

    public void menuItemReplaceCurtainWall_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemReplaceCurtainWall_Click_Task(sender,e);
                
            } ,ModelessDomainName);
    }

    /// <summary>
    /// Replaces curtain walls with window families picked in a CategoryBrowserForm. Unlike the
    /// parameter commands, this method opens no transaction. The replacement work is left to the
    /// controller callback bound to the form's OK button.
    /// </summary>
    public void menuItemReplaceCurtainWall_Click_Task(
        object sender, 
        System.EventArgs e)
    {
        ExecuteUpdater = false;
        // Only curtain-wall rows of the grid selection are taken.
        List<Autodesk.Revit.DB.Element> elements =
            BidDataUtils.GetSelectedCurtainWallsElements(dataGridView);
        //If nothing is selected on DataGridView, Apply to the all elements
        if (elements == null || (elements != null && elements.Count == 0))
        {
            elements = this.BidDataHolder.GetAllCurtainWallsElements();
        }
        if (elements != null && elements.Count > 0)
        {
            // The controller and the form work on element ids. An empty id list ends the command
            // without showing any form.
            var ids = MilaTix.ElementUtils.GeneralUtils.GetElementIds(elements);
            if (ids != null && ids.Count > 0)
            {
                // The window category is the target category offered by the browser. The same new
                // empty Form is handed to both the controller and the browser form.
                Autodesk.Revit.DB.ElementId windowsCategoryId =
                    ElementIdWrapper.Create((long)BuiltInCategory.OST_Windows);
                System.Windows.Forms.Form revitBrowserFormDlg = new System.Windows.Forms.Form();

                var categoryBrowserForm =
                        new MilaTix.Revit.Extentions.Forms.CategoryBrowserForm(null);

                MilaTix.Revit.Extentions.Forms.CategoryBrowserController categoryBrowserController =
                    new
                        MilaTix.Revit.Extentions.Forms.CategoryBrowserController();
#region Important
       // The controller is initialized before its methods are bound as the OK and
       // keep-old-dimensions callbacks. The form's own Initialize receives the controller only
       // after those steps.
       categoryBrowserController.Initialize(DocumentHolder.UiApp, windowsCategoryId, ids,  
           
           revitBrowserFormDlg);
      
     categoryBrowserForm.buttonOkCallBack(categoryBrowserController.replaceCurtainWallWithWindowCall);
            #region Keep Old Dimensions
    
                    categoryBrowserForm.cbKeepOldDimensionsCallBack(categoryBrowserController.
                        cbKeepOldDimensionsCheckedChanged);

                    #endregion

                    #region Binding All controls and logic
        
                        #region Initialize the form completelly and work this ready event later
                    categoryBrowserForm.Initialize(DocumentHolder.UiApp, windowsCategoryId, 
                        ids , revitBrowserFormDlg, categoryBrowserController);
                             
                             #region Exclude Only

                             // After the form is initialized, window families whose INDL_SYSTEM
                             // integer parameter matches this flag are excluded from the offered
                             // list.
                             int indlSystemFlagForExcludeOnly = 4;
                       categoryBrowserForm.ExcludeCategoryFamilyHavingBuiltinParameter(windowsCategoryId, BuiltInParameter.INDL_SYSTEM, StorageType.Integer, 
                        indlSystemFlagForExcludeOnly);
                             #endregion
                        #endregion
                        // The keep-old-dimensions check box and the type name configuration button
                        // are made visible for this command.
                        categoryBrowserForm.ShowKeepOldDimensionsCheckBox(true);
                        categoryBrowserForm.buttonTypeNameConfigurationVisible(true);
                        categoryBrowserForm.SetFormCaption(
                            Ac.Mui.Localization
                                .GetString("menuItemReplaceCurtainWallWithWindow"));

#endregion
            // Only an OK result calls CheckBidDataElementsForClean on the original element list.
            // Cancelling leaves the grid data untouched.
            if (categoryBrowserForm.ShowDialog() == DialogResult.OK)
            {
                this.CheckBidDataElementsForClean(elements);
            }
 #endregion

            }
        }

        ExecuteUpdater = true;

    }

    public void menuItemReplaceDoor_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemReplaceDoor_Click_Task(sender,e);
            } ,ModelessDomainName);
    }

    /// <summary>
    /// Replaces the selected elements with door families. Unlike the curtain-wall command, there is
    /// no fallback to all elements when nothing is selected.
    /// </summary>
    public void menuItemReplaceDoor_Click_Task(object sender, System.EventArgs e)
    {
        ExecuteUpdater = false;
        List<Autodesk.Revit.DB.Element> elements =
            BidDataUtils.GetSelectedElements(dataGridView);
            if (elements != null && elements.Count > 0)
            {
                // Elements without a Location are dropped before the ids are built, so they never
                // reach the browser. If that empties the list, no form is shown.
                elements.RemoveAll(x => x.Location == null);
                if (elements != null && elements.Count > 0)
                {
                    var ids = MilaTix.ElementUtils.GeneralUtils.GetElementIds(elements);
                    if (ids != null && ids.Count > 0)
                    {
                        var doorsCategoryId = ElementIdWrapper.Create((long)BuiltInCategory.OST_Doors);
                        System.Windows.Forms.Form revitBrowserFormDlg = new System.Windows.Forms.Form();
                        var cdf = new Revit.Extentions.Forms.CategoryBrowserForm(null);
               MilaTix.Revit.Extentions.Forms.CategoryBrowserController CategoryBrowserController =
                    new
                        MilaTix.Revit.Extentions.Forms.CategoryBrowserController();
#region Important
       // Uses the same binding order as the curtain-wall command: initialize the controller, bind
       // OK to replaceWithDoorCall, bind the keep-old-dimensions handler, then initialize the form
       // with the controller. No family filter is applied here.
       CategoryBrowserController.Initialize(DocumentHolder.UiApp, doorsCategoryId, ids, revitBrowserFormDlg); cdf.buttonOkCallBack(CategoryBrowserController.replaceWithDoorCall);
            #region Keep Old Dimensions

                cdf.cbKeepOldDimensionsCallBack(CategoryBrowserController.cbKeepOldDimensionsCheckedChanged);

            #endregion

            #region Binding All controls and logic

            #region Initialize the form completelly and work this ready event later
                    cdf.Initialize(DocumentHolder.UiApp, doorsCategoryId, 
                        ids , revitBrowserFormDlg, CategoryBrowserController);
            #endregion
                    cdf.ShowKeepOldDimensionsCheckBox(true);
                    cdf.buttonTypeNameConfigurationVisible(true);
                    cdf.SetFormCaption(
                        Ac.Mui.Localization
                            .GetString("menuItemReplaceDoor"));

#endregion
#endregion

                    if (cdf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // After OK, RefreshElementInfoCS runs on the elements that remained after
                        // the Location filter.
                        this.RefreshElementInfoCS(elements);
                    }
                }            }
        }

        ExecuteUpdater = true;

    }

    public void menuItemReplaceWindow_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemReplaceWindow_Click_Task(sender,e);
            } ,ModelessDomainName);

    }

    /// <summary>
    /// Chooses the replacement mode by the outcome of isAllSelectedSkylights for the selected ids.
    /// When it returns true, the skylight callback is bound and the family list is limited to
    /// families having the INDL_SYSTEM flag. Otherwise the window callback is bound and those same
    /// families are excluded.
    /// </summary>
    public void menuItemReplaceWindow_Click_Task(object sender, System.EventArgs e)
    {
        ExecuteUpdater = false;
        List<Autodesk.Revit.DB.Element> elements =
            BidDataUtils.GetSelectedElements(dataGridView);
        if (elements != null && elements.Count > 0)
        {
            var ids = MilaTix.ElementUtils.GeneralUtils.GetElementIds(elements);
            if (ids != null && ids.Count > 0)
            {
                Autodesk.Revit.DB.ElementId windowsCategoryId =
                    ElementIdWrapper.Create((long)BuiltInCategory.OST_Windows);
                System.Windows.Forms.Form revitBrowserFormDlg = new System.Windows.Forms.Form();

                var cdf =
                    new Revit.Extentions.Forms.CategoryBrowserForm(null);

                // Each branch builds its own controller. The branches differ in the bound OK
                // callback, the direction of the INDL_SYSTEM filter, and the type name
                // configuration button, which is made visible only in the window branch.
                if (MilaTix.ElementUtils.SelectionUtils.isAllSelectedSkylights(ids,DocumentHolder.UiApp))
                {
                    MilaTix.Revit.Extentions.Forms.CategoryBrowserController categoryBrowserController =
                        new
                            MilaTix.Revit.Extentions.Forms.CategoryBrowserController();
#region Important

                    categoryBrowserController.Initialize(DocumentHolder.UiApp, windowsCategoryId, ids, 
                        
                        revitBrowserFormDlg);
                    cdf.buttonOkCallBack(categoryBrowserController.replaceWithSkylightCall);
                     

                    #region Keep Old Dimensions
                    cdf.cbKeepOldDimensionsCallBack(categoryBrowserController.cbKeepOldDimensionsCheckedChanged);
                    #endregion

                    #region Binding All controls and logic

#region Initialize the form completelly and work this ready event later
            cdf.Initialize(DocumentHolder.UiApp, windowsCategoryId, ids,
                revitBrowserFormDlg, categoryBrowserController);

                        #region Include Only
   
                             int indlSystemFlagForIncludeOnly = 4;
                             // Include-only mode keeps just the window-category families whose
                             // INDL_SYSTEM integer equals the flag.
                             cdf.IncludeOnlyCategoryFamilyHavingBuiltinParameter(windowsCategoryId, BuiltInParameter.INDL_SYSTEM, StorageType.Integer, indlSystemFlagForIncludeOnly);
                        #endregion
       #endregion
       #endregion
#endregion

                }
                else
                {
        MilaTix.Revit.Extentions.Forms.CategoryBrowserController categoryBrowserController =
                            new
                                MilaTix.Revit.Extentions.Forms.CategoryBrowserController();
#region Important
       categoryBrowserController.Initialize(DocumentHolder.UiApp, windowsCategoryId, ids,  
           
                        revitBrowserFormDlg);
       cdf.buttonOkCallBack(categoryBrowserController.replaceWithWindowCall);
            #region Keep Old Dimensions
    
                    cdf.cbKeepOldDimensionsCallBack(categoryBrowserController.
                        cbKeepOldDimensionsCheckedChanged);

                    #endregion

                    #region Binding All controls and logic
        
                        #region Initialize the form completelly and work this ready event later
                    cdf.Initialize(DocumentHolder.UiApp, windowsCategoryId, 
                        ids , revitBrowserFormDlg, categoryBrowserController);
                        cdf.buttonTypeNameConfigurationVisible(true);
     #endregion
                        #region Exclude Only
     int indlSystemFlagForExcludeOnly = 4;
                       // Applies the same flag test as the skylight branch, inverted to exclude
                       // the matching families.
                       cdf.ExcludeCategoryFamilyHavingBuiltinParameter(windowsCategoryId, BuiltInParameter.INDL_SYSTEM, StorageType.Integer, 
                        indlSystemFlagForExcludeOnly);
                        #endregion
     #endregion
#endregion
                }

                // The caption is set after either branch, so both modes share the replace-window
                // title.
                cdf.SetFormCaption(
                    Ac.Mui.Localization
                        .GetString("menuItemReplaceWindow"));

                if (cdf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.RefreshElementInfoCS(elements);
                }
            }
        }
        ExecuteUpdater = true;
    }

    public void menuItemCalculateAreas_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemCalculateAreas_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }

    /// <summary>
    /// Calculates areas and writes them into the parameter named through the grid. Here the
    /// transaction starts before the grid is queried. A false result from
    /// CalculateAreasGetDataFromDataGrid therefore still passes through the finally block's
    /// EndTransaction.
    /// </summary>
    public void menuItemCalculateAreas_ClickTask(object sender, System.EventArgs e)
    {
        ExecuteUpdater = false;
        Category areasCategory = null;
        string nameOfParamForAreas = string.Empty;
        List<Autodesk.Revit.DB.Element> acAreas = new List<Autodesk.Revit.DB.Element>();
        var dataGrid = dataGridView;
        try
            {
                StartTransaction(Ac.Mui.Localization.GetString("menuItemCalculateAreas"));
                if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateAreas.CalculateAreasGetDataFromDataGrid(ref areasCategory, ref nameOfParamForAreas, ref acAreas,ref dataGrid, DocumentHolder.CurrentProjectDocument))
                {
                    // The progress display opens once the grid query succeeds. It is hidden after
                    // the finally block on every path.
                    MilaTix.Revit.Extentions.Utilities.ProgressUtilities.ShowByCode("globalCaptionProceedingData");
                    if (!string.IsNullOrWhiteSpace(nameOfParamForAreas))
                    {
                        // The list filled by the grid query is replaced by the raw grid selection.
                        // A single selected row with a known category widens to every element of
                        // that category. An empty selection leaves nothing to compute.
                        acAreas = BidDataUtils.GetSelectedElements(dataGridView);

                        if (acAreas != null && acAreas.Count == 1 && areasCategory != null)
                        {
                            acAreas =  this.BidDataHolder.GetAllElementsAsElementsForCategory(areasCategory.Id.IntOrLong());
                        }

                        if (acAreas != null && acAreas.Count > 0)
                        {
                            
                                var calculateAreas =
                                    new MilaTix.Revit.Extentions.BID.ModifyElementsMenuItems.CalculateAreas(
                                        DocumentHolder
                                            .UiApp);

                                // Calculate runs inside its own sub-transaction, which
                                // EndSubTransaction(true, false) closes right after. This happens
                                // before any parameter is written in the outer transaction.
                                StartSubTransaction();
                                List<MilaTix.ElementUtils.StorageClasses.ElementAndObject> elementToAreas =
                                    calculateAreas.Calculate(acAreas);
                                EndSubTransaction(true,false);

                            if (elementToAreas != null && elementToAreas.Count > 0)
                            {
                                if (elementToAreas != null && elementToAreas.Count > 0)
                                {
                                    List<Autodesk.Revit.DB.Element> elementAreas = new List<Autodesk.Revit.DB.Element>();
                                    // Each element/value pair is written inside its own try/catch,
                                    // so a failure on one element skips only that element. Only
                                    // elements for which SetParameterValue returned true are
                                    // refreshed.
                                    foreach (var temp in elementToAreas)
                                    {
                                        try
                                        {
                                            if (MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValue(temp.Element, nameOfParamForAreas, temp.Value))
                                                elementAreas.Add(temp.Element);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (elementAreas != null && elementAreas.Count > 0)
                                    {
                                        // Closes in the same order as the other commands: end the
                                        // transaction, register the parameter column if missing,
                                        // then refresh only the written elements.
                                        EndTransaction(false,false);
                                  
                                        bool updateData = this.AddToSelectedAndAllParametersIfNotExist(nameOfParamForAreas, elementAreas);
                                        this.RefreshDataLIGHT(elementAreas,new List<string>(){nameOfParamForAreas}
                                            , updateData);
                                    }
                                }
                            }
                        }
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

        MilaTix.Revit.Extentions.Utilities.ProgressUtilities.Hide(true);
        ExecuteUpdater = true;

    }

    public void menuItemCopyHostElementMark_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemCopyHostElementMark_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }

    /// <summary>
    /// Copies a host element mark into the chosen text parameter through
    /// CopyHostElementMarkCommand.CopyHostElementMark. That call reports one bool for the whole
    /// list, so on success every element in the list is refreshed.
    /// </summary>
    public void menuItemCopyHostElementMark_ClickTask(object sender, System.EventArgs e)
    {
        ExecuteUpdater = false;
        string hostMark = null;
        List<Autodesk.Revit.DB.Element> elements = null;
        var dataGrid = dataGridView;
        bool canCreate2 = false; Category othCategory2 = null;
        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED
            (out canCreate2,ref othCategory2, ref hostMark, ref elements, ref dataGrid,DocumentHolder.CurrentProjectDocument, StorageType.String))
        {
            try
            {
                StartTransaction(Ac.Mui.Localization.GetString("menuItemCopyHostElementMark"));
                if (canCreate2)
                {
                    hostMark = MilaTix.Revit.Extentions.Common
                                   .Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter
                                       (
                                           DocumentHolder.CurrentProjectDocument,
                                           othCategory2, 
                                           string.Empty, 
                                           Autodesk.Revit.DB.SpecTypeId.String.Text);
                }

                if (!string.IsNullOrWhiteSpace(hostMark))
                {
                    // The property patterns also cover a null list. If the grid query gave no
                    // elements, the grid selection filtered to the category is used. If the list
                    // then holds exactly one element, it widens to the whole category. Example:
                    // one selected row of that category becomes all of its elements held by
                    // BidDataHolder; three selected rows stay three.
                    if (elements is {Count: 0} && othCategory2 != null)
                    {
                        elements = BidDataUtils.GetSelectedElementsOfCategory(dataGridView, othCategory2.Id.IntOrLong());
                    }
                    if (elements is {Count: 1} && othCategory2 != null)
                    {
                        elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory2.Id.IntOrLong());
                    }
                    if (elements is {Count: > 0})
                    {
                        MilaTix.Revit.Extentions.Utilities.ProgressUtilities.ShowByCode("globalCaptionProceedingData");
                        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMark(hostMark, elements))
                        {
                            EndTransaction(false, false);
                            bool updateData = this.AddToSelectedAndAllParametersIfNotExist(hostMark, elements);
                             this.RefreshDataLIGHT(elements,new List<string>(){hostMark},
                                 updateData); 
                        }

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
        }
        // Runs after the finally block on every path, even when the grid query failed and the
        // progress display was never opened.
        MilaTix.Revit.Extentions.Utilities.ProgressUtilities.Hide(true);
        ExecuteUpdater = true;

    }

    public void menuItemSetSwingDirection_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemSetSwingDirection_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }

    /// <summary>
    /// Writes swing direction into the chosen text parameter through SwingDirection.Write, with
    /// null captions, null sender text and all flags false. The element list is passed by ref, so
    /// the refresh uses whatever list Write leaves in it.
    /// </summary>
    public void menuItemSetSwingDirection_ClickTask(object sender, System.EventArgs e)
    {
        ExecuteUpdater = false;
        string mark = null;
        List<Autodesk.Revit.DB.Element> elements = null;
        var dataGrid = dataGridView;
        bool canCreate = false;
        Category othCategory = null;
        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED
            (out canCreate, ref othCategory, ref mark, ref elements, ref dataGrid, DocumentHolder.CurrentProjectDocument, StorageType.String))
        {
            try
            {
                StartTransaction(Ac.Mui.Localization.GetString("menuItemSetSwingDirection"));
                if (canCreate)
                {
                    mark = MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter
                        (DocumentHolder.CurrentProjectDocument,
                            othCategory,
                            string.Empty, 
                            Autodesk.Revit.DB.SpecTypeId.String.Text);
                }

                if (!string.IsNullOrWhiteSpace(mark))
                {


                    // An empty first result falls back to the grid selection filtered by category.
                    // A single element then widens to the whole category, as in the host-mark
                    // command.
                    if (elements != null && elements.Count == 0)
                    {
                        elements = BidDataUtils.GetSelectedElementsOfCategory(dataGridView, othCategory.Id.IntOrLong());
                    }
                    if (elements != null && elements.Count == 1)
                    {
                        elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory.Id.IntOrLong());
                    }

                    if (elements != null && elements.Count > 0)
                    {

                        // A false result skips the refresh. The transaction is then ended only by
                        // the finally block.
                        if (MilaTix.Revit.Extentions.Common.Controls.SwingDirection.SwingDirection.Write(DocumentHolder
                                .CurrentProjectDocument,
                                othCategory, mark, ref elements, null, null, false, null, false, false))
                        {
                            EndTransaction(false, false);
                            bool updateData = this.AddToSelectedAndAllParametersIfNotExist(mark, elements);
                            this.RefreshDataLIGHT(elements,new List<string>(){mark},updateData);
                        }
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
        }
        ExecuteUpdater = true;
    }

    public void menuItemCalculateOrientation_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemCalculateOrientation_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }

    /// <summary>
    /// Stores each element's orientation in the chosen text parameter. Only a single element is
    /// widened to the whole category. An empty list from the grid query skips the write, because
    /// this method has no fallback to the selection.
    /// </summary>
    public void menuItemCalculateOrientation_ClickTask(object sender, System.EventArgs e)
    {
        ExecuteUpdater = false;
        string mark = null;
        List<Autodesk.Revit.DB.Element> elements = null;
        var dataGrid = dataGridView;
        bool canCreate = false;
        Category othCategory = null;
        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED
            (out canCreate, ref othCategory, ref mark, ref elements, ref dataGrid, DocumentHolder.CurrentProjectDocument, StorageType.String))
        {
            try
            {
                StartTransaction(Ac.Mui.Localization.GetString("menuItemCalculateOrientation"));
                if (canCreate)
                {
                    mark = MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter
                        (DocumentHolder.CurrentProjectDocument,
                            othCategory,
                            string.Empty, 
                            Autodesk.Revit.DB.SpecTypeId.String.Text);
                }

                if (!string.IsNullOrWhiteSpace(mark))
                {
                    if (elements != null && elements.Count == 1)
                    {
                        elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory.Id.IntOrLong());
                    }
                    if (elements != null && elements.Count > 0)
                    {
                        MilaTix.Revit.Extentions.Utilities.ProgressUtilities.ShowByCode("globalCaptionProceedingData");
                        List<Autodesk.Revit.DB.Element> changedElements =
                            new List<Autodesk.Revit.DB.Element>();

                        foreach (var element in elements)
                        {
                            // SaveElementOrientation reports per element whether it wrote, and
                            // only those elements go to the refresh.
                            if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationServices.SaveElementOrientation(element, mark))
                                changedElements.Add(element);
                        }

                        if (changedElements != null && changedElements.Count > 0)
                        {
                            EndTransaction(false, false);
                      
                            var updateData = this.AddToSelectedAndAllParametersIfNotExist(mark, changedElements);
                             this.RefreshDataLIGHT(changedElements,new List<string>(){mark},updateData);
                        }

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
        }
        MilaTix.Revit.Extentions.Utilities.ProgressUtilities.Hide(true);
        ExecuteUpdater = true;
    }

    public void menuItemWriteHandFlipOrientation_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemWriteHandFlipOrientation_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }

    /// <summary>
    /// Reuses SwingDirection.Write with different arguments than the swing-direction command. It
    /// passes localized captions for the not-flipped/mirrored and flipped/mirrored states, the
    /// sender's text, and two flags set to true.
    /// </summary>
    public void menuItemWriteHandFlipOrientation_ClickTask(object sender, System.EventArgs e)
    {
        ExecuteUpdater = false;
        string mark = null;
        List<Autodesk.Revit.DB.Element> elements = null;
        var dataGrid = dataGridView;
        bool canCreate = false;
        Category othCategory = null;
        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED
            (out canCreate, ref othCategory, ref mark, ref elements, ref dataGrid, DocumentHolder.CurrentProjectDocument, StorageType.String))
        {
            try
            {
                StartTransaction(Ac.Mui.Localization.GetString("menuItemWriteHandFlipOrientation"));
                if (canCreate)
                {
                    mark = MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter
                        (DocumentHolder.CurrentProjectDocument,
                            othCategory,
                            string.Empty, 
                            Autodesk.Revit.DB.SpecTypeId.String.Text);
                }

                if (!string.IsNullOrWhiteSpace(mark))
                {


                    // As in the orientation command, only a single element widens to the whole
                    // category, and an empty list skips the write.
                    if (elements != null && elements.Count == 1)
                    {
                        elements = this.BidDataHolder.GetAllElementsAsElementsForCategory(othCategory.Id.IntOrLong());
                    }

                    if (elements != null && elements.Count > 0)
                    {

                        // The element list is passed by ref, so the refresh uses the list as Write
                        // leaves it.
                        if (MilaTix.Revit.Extentions.Common.Controls.SwingDirection.SwingDirection.Write
                            (DocumentHolder.CurrentProjectDocument, othCategory,
                             mark , ref elements, 
                             Ac.Mui.Localization.GetString("globalCaptionNotFlippedMirrored"), Ac.Mui.Localization.GetString("globalCaptionFlippedMirrored"), true,sender.ToString(), true, false
                                ))
                        {
                            EndTransaction(false, false);
                        
                            bool updateData = this.AddToSelectedAndAllParametersIfNotExist(mark, elements);
                             this.RefreshDataLIGHT(elements,new List<string>(){mark},updateData);
                        }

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
        }
        ExecuteUpdater = true;
    }

    /// <summary>
    /// Queues menuItemReplaceType_ClickTask through the same executor and ModelessDomainName as the
    /// other handlers.
    /// </summary>
    public void menuItemReplaceType_Click(object sender, System.EventArgs e)
    {
        MilaTix.Common.Excecutors.AppDomainBasedStatic
            .TaskExecutor.ExecuteTaskModalOrModless(()=>
            {
    
                    menuItemReplaceType_ClickTask(sender,e);
                
            } ,ModelessDomainName);
    }
}
