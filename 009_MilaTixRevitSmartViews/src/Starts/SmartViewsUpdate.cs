/*
 * Regenerates smart views for picked elements that already carry stored smart-view data, then
 * re-dimensions and re-tags them. Each element goes through a fixed sequence: read its stored ids
 * and configuration name, resolve the configuration, delete views that cannot be kept, reset crop,
 * visibility and isolation, rebuild the views through SmartViewsCreate, write the new view ids
 * back, and create dimensions and tags. All changes run in one transaction group around a single
 * transaction, which is committed and restarted between phases; a user cancel from the progress
 * bar rolls both back. Stack mode reads the stored ids as views, then stacked elements, then one
 * host element, and expects configuration names to carry a stack view name before a backslash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MilaTix.Common.ValueProviders.Implementations;
using MilaTix.CommonControls.UI.DialogService;
using MilaTix.CollectionExtensions;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.ProgressBar;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Classes.Dimensions;
using MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MilaTix.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using MilaTix.Revit.FramingExtensions4D.Classes.Views.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using MilaTix.Revit.FramingExtensions4D.Frame.Layers;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Providers;
using MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using MilaTix.Revit.SmartViews.Mark;
using MilaTix.Revit.SmartViews.Properties;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using Res = Ac.Mui.Localization;

namespace MilaTix.Revit.SmartViews.Starts;

public class SmartViewsUpdate : ICommandStart
{
    /// <summary>
    /// Accepts or rejects elements by whether their Id appears in the list: with inTheList true
    /// only members pass, with false only non-members pass. AllowReference always returns false, so
    /// only whole elements can be picked.
    /// </summary>
    public class SViewsStackMainVectorElementSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Holds the caller's list itself, not a copy, so AddElement also grows the list the caller
        /// passed in.
        /// </summary>
        private List<Element> availableElements;
        private bool _filterInTheList;
        
        public SViewsStackMainVectorElementSelectionFilter(List<Element> elements, bool inTheList = true)
        {
            availableElements = elements;
            _filterInTheList = inTheList;
        }
        
        public void AddElement(Element e)
        {
            availableElements.Add(e);
        }
        
        public bool AllowElement(Element elem)
        {
            bool contain = availableElements.Any(x => x.Id == elem.Id);
            // Example: with inTheList false, an element whose Id is already in the list gives
            // contain true and the method returns false.
            return _filterInTheList && contain || !_filterInTheList && !contain;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Switches to stack mode, which changes how stored ids, configuration names, elements to
    /// dimension, tag hosts and stored data are handled throughout Start.
    /// </summary>
    private bool _useForStackElements;

    private ViewSelectedElementsBuiltInCategories _viewSelectedElementsBuiltInCategories;

    /// <summary>
    /// Created on first use, so one instance serves every view and every element handled by this
    /// command object.
    /// </summary>
    private ViewSelectedElementsBuiltInCategories ViewSelectedElementsBuiltInCategories
    {
        get
        {
            if (_viewSelectedElementsBuiltInCategories == null) _viewSelectedElementsBuiltInCategories = new ViewSelectedElementsBuiltInCategories();
            return _viewSelectedElementsBuiltInCategories;
        }
        set { _viewSelectedElementsBuiltInCategories = value; }
    }

    public SmartViewsUpdate(bool useForStackElements = false)
    {
        _useForStackElements = useForStackElements;
    }

    /// <summary>
    /// Returns Cancelled when nothing is picked, or when a stored configuration is missing and the
    /// user picks none; otherwise returns Succeeded, including after a progress-bar cancel.
    /// </summary>
    public Result Start(UIApplication uiApp)
    {
        var result = Result.Succeeded;
        var elementDataPerisistance = new SmartViewElementDataPerisistance(_useForStackElements);
        var wsConf = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(uiApp.ActiveUIDocument.Document);
        var setupRepository = SmartViewsSetupRepository.GetRepository(uiApp.ActiveUIDocument.Document);
        var selected = SmartViewsGenerate.SelectElementsForSmartViews(elementDataPerisistance, uiApp.ActiveUIDocument);

        // Returning here, before the transaction group starts, means nothing has to be rolled back
        // when the pick is empty.
        if (selected == null || selected.Count == 0) return Result.Cancelled;

        var transGroup = new TransactionGroup(uiApp.ActiveUIDocument.Document);
        transGroup.Start();

        var trans = new Transaction(uiApp.ActiveUIDocument.Document, Res.GetString("cSmartViewsUpdate"));
        var reportMessage = "";
        var dialogService = new MessageDialogService();
        System.Windows.Media.ImageSource imageSource = null;

        // Resolved once and reused for every element's dimensioning.
        var smartDimTypeName = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(true);

        try
        {
            // The finally block sets the same value again, so it also holds after an exception.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Element;
            // Progres bar add things
            var message = Res.GetString("MessageProgressBarUpdate");
            // This transaction stays open across the whole loop; later steps commit it and start
            // it again at once, so earlier work is saved before the next phase while the group can
            // still undo everything.
            trans.Start(); //Transaction for deleting and regenerating new views

            // Declared outside the loop so the report can list the views of the last processed
            // element.
            List<View> views = null;

            foreach (var el in selected)
            {
                // IndexOf gives a zero-based position, hence the +1; the second of five elements
                // shows 2 and 5.
                Progress.SetStatus($"{string.Format(message, selected.IndexOf(el) + 1, selected.Count)}");

                // In stack mode these ids are read as views, then stacked elements, then the host
                // as the last non-view id (see SetElementsToDimension).
                var elementIds = elementDataPerisistance.RetrieveDataFromElement(el);
                var elSmartViewConfigName = elementDataPerisistance.GetSmartViewsConfigName(el);
                string stackViewName = null;
                // In stack mode, a stored name such as "S\C" yields stack view name S and
                // configuration name C.
                SetStackViewAndConfigNames(ref elSmartViewConfigName, ref stackViewName);

                // An empty name keeps the configuration used for the previous element, or the
                // default for the first.
                if (!string.IsNullOrWhiteSpace(elSmartViewConfigName))
                {
                    var config = setupRepository.GetConfiguration(elSmartViewConfigName);
                    if (config != null)
                    {
                        wsConf = config;
                    }
                    else
                    {
                        // If the stored configuration no longer exists, the user picks one; a null
                        // pick ends the command with Cancelled, and the finally block still
                        // commits unless progress was cancelled.
                        wsConf = SmartViewsGenerate.PickConfiguration(wsConf, setupRepository);
                        if (wsConf == null) return Result.Cancelled;
                    }
                }

                var instanceDescription = SetProgresBarTitle(el, stackViewName);

                // Checked before this element's progress is shown, so a cancel during the previous
                // element stops the loop; the finally block then rolls back all elements.
                if (Progress.IsShown && Progress.WasTerminatedByUser) break;
                Progress.Show(instanceDescription, false, false);
                Progress.ShowCancelButton();

                views = new List<View>();
                FramingHost stackViewHostFv   = null;
                var         elementsToDimension = new List<Element>();

                // ReSharper disable once RedundantAssignment
                var framingHost = new FramingHost(el);
                SmartViewsGenerate.SetSmartViewElementMainVectors(framingHost, uiApp.ActiveUIDocument.Document);
                elementsToDimension = SetupElementsToDimension(framingHost, elementIds);
                // Splits the stored ids into existing views, elements to dimension and the stack
                // host.
                stackViewHostFv     = SetElementsToDimension(uiApp, views, elementIds, stackViewHostFv, elementsToDimension);

                var conf = wsConf.SmartViewsConfig;
                var assemblyViewGenerationExtra = new Dictionary<FrameLayerType, List<TotalFrame>>();

                // Walks backwards so RemoveAt does not shift the indices still to be visited.
                for (var i = views.Count - 1; i >= 0; i--)
                {
                    var confForView = SmartViewInfo<SmartViewConfigItem>.GetPersisted(views[i]);
                    var smartViewConfigItem = confForView?.SmartViewConfigItem;

                    var vConfig = wsConf.SmartViewsConfig.AssemblyViewConfigItems.FirstOrDefault(x => MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.UniqueComparer.IsEqual(x, views[i]));

                    // A view is deleted and dropped from the list when it has no matching assembly
                    // view configuration, free views are off, its rotation is not Normal,
                    // sloped-element rotation is set in the configuration or in the view's
                    // persisted info, or it is a callout.
                    if (vConfig == null || !vConfig.CreateFreeView || vConfig.ViewSectionRotationType != ViewSectionRotation.Normal || vConfig.RotateSlopedElements || smartViewConfigItem?.RotateSlopedElements == true ||
                        views[i].IsViewCallout())
                    {
                        views[i].DeleteElement();
                        views.RemoveAt(i);
                        continue;
                    }

                    vConfig.SetDoc(uiApp.ActiveUIDocument.Document);

                    // A dimensioning GUID of "-1" marks Smart Dimensions; the view's stored
                    // dimension groups are deleted here, and CreateDimensions below makes new
                    // ones.
                    if (vConfig.DimensioningTemplateUnitDependent != null && vConfig.DimensioningTemplateUnitDependent.DimensioningGUID.GUID == "-1") //Smart Dimensions
                    {
                        var dimensionsProvider = new DimensionGroupEntityRepository(new QuickProvider<Element>(views[i]), new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), dim => dim.ID);
                        FramingAssemblyDimensionManager<View>.DeleteDimensions(dimensionsProvider);
                    }
                }

                // In stack mode section box size, position and rotation are left unchanged.
                if (!_useForStackElements)
                {
                    DetailViewMakeshiftAssemblyUpdater.UpdateSmartViewSectionBoxSizePositionAndRotation(views, wsConf, wsConf.SmartViewsConfig, framingHost);
                }

                if (conf != null && framingHost != null)
                {
                    foreach (var v in views)
                    {
                        // crop + other view props
                        try
                        {
                            ParameterUtilsAc.SetParameterValue(v.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE), conf.CropRegionVisible);
                            ParameterUtilsAc.SetParameterValue(v.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE), conf.CropRegionVisible);

                            // Collects model-category elements hidden in the view, so they can be
                            // unhidden and isolation can start from a view where all of them are
                            // visible.
                            var allModelElementsInView = new FilteredElementCollector(v.Document, v.Id)
                                                        .WherePasses(FilteredElementCollectorUtils.ModelCategoriesMultiFilter(v.Document))
                                                        .Where(x => x.IsHidden(v));
                            if (allModelElementsInView != null && allModelElementsInView.Count() > 0)
                            {
                                v.UnhideElements(allModelElementsInView.Select(x => x.Id).ToArray());
                            }

                            // Commits the unhiding before isolation runs on the same view.
                            trans.Commit();
                            trans.Start();

                            // isolate - do not disable category on the view
                            List<BuiltInCategory> catIds = null;
                            if (wsConf.SmartViewsConfig.IsolateSelected)
                            {
                                // Reassigns the shared list, so the expanded subcomponents are
                                // also what gets dimensioned, tagged and stored later; with
                                // several views the list is expanded again for each view.
                                elementsToDimension = SubComponentsUtils.GetAllLowestLevelSubcomonents(elementsToDimension);
                            }

                            if (conf.IsolateSelectedCategories)
                            {
                                // Categories come from the whole selection, not only from the
                                // current element.
                                catIds = ViewSelectedElementsBuiltInCategories.GetSelectionCategoriesCached(selected);
                            }

                            IsolateElementLogic.DoIsolationLogic(v, conf, elementsToDimension, catIds);
                        }
                        catch
                        {
                        }

                        // Section views skip renaming and crop reset.
                        var viewConfigItem = v != null ? AssemblyViewConfigItem.GetViewType(v) : RevitAssemblyViewType.None;

                        if (v != null && viewConfigItem != RevitAssemblyViewType.Section)
                        {
                            //Assembly View
                            var smartViewConfigItem = conf.GetViewConfigItem(v);

                            if (smartViewConfigItem != null)
                            {
                                if (smartViewConfigItem.IsCreateViewOrCreateFreeView(WorkshopViewType.Assembly))
                                {
                                    // Views are renamed only when the item creates an assembly
                                    // view or a free view.
                                    new DetailViewMakeshiftAssemblyUpdater(uiApp.ActiveUIDocument).SetViewNameWithTryCounter(conf.DetailViewNameSettings, framingHost.DirectFrameHost, smartViewConfigItem, v, stackViewName);
                                }

                                //reset crop settings
                                var boundingBox = v.CropBox;
                                // Changes made to the box reach the view only through the
                                // assignment back to CropBox on the next line.
                                DetailViewMakeshiftAssemblyControllerBase.CopyCropSettingsFrom(framingHost, smartViewConfigItem, boundingBox);
                                v.CropBox = boundingBox;
                            }
                        }
                    }
                }

                // Set MetaData
                var framingHostsToTag = new List<FramingHost>();

                // Stack mode tags every stacked element; otherwise only the selected host is
                // tagged.
                framingHostsToTag = SetViewElements(uiApp, framingHost, stackViewHostFv, elementsToDimension);

                //Removing all Metada before setting new!
                foreach (var view in views)
                {
                    var viewTagger = new ViewTagGroupsPersister(view);
                    viewTagger.DeleteAll();
                }

                // views is passed by ref and may be replaced; storing, dimensioning and tagging
                // all use the returned list.
                new SmartViewsCreate(uiApp.ActiveUIDocument).CreateSmartViews(ref views, conf, framingHostsToTag, assemblyViewGenerationExtra, _useForStackElements, stackViewName, stackViewHostFv, trans);

                // In stack mode this replaces selected with the stacked elements, which changes
                // the ids shown in the report.
                selected = StoreViewsData(ref elementDataPerisistance, wsConf, selected, views, el, stackViewName, stackViewHostFv, elementsToDimension);

                // Saves the rebuilt views and stored data before dimensioning starts.
                trans.Commit();
                trans.Start();

                // This list is never filled in the code below, so each Except in this block passes
                // every view.
                var dimensionedViews = new List<View>();
                try
                {
                    var availableParamsFiltersProvider = SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);
                    new FramingAssemblyDimensionManager<View>(
                                uiApp.ActiveUIDocument,
                                views.Except(dimensionedViews).ToList(),
                                elementsToDimension,
                                config: wsConf.SmartViewsConfig,
                                dimsAvailableParameterFilters: availableParamsFiltersProvider)
                            .CreateDimensions(trans, smartDimTypeName);
                }
                catch
                {
                    throw;
                }

                // When enabled, each element to dimension is also dimensioned on its own in every
                // view, on top of the assembly dimensions.
                if (conf.DimensionIsolatedElement)
                {
                    var viewDimensionCreation = views.Except(dimensionedViews);
                    foreach (var viewDim in viewDimensionCreation)
                    {
                        foreach (var elDim in elementsToDimension)
                        {
                            SmartViewsGenerate.DimensionElementStart(uiApp, elDim, viewDim);
                        }
                    }
                }

                var smartTagsCreator = new SmartTagsCreator();

                smartTagsCreator.FindElementsToTagAndTag(views.Except(dimensionedViews).ToList(), conf, trans, uiApp.ActiveUIDocument);

                // Once any element yields views, the image stays set, and that alone decides
                // whether a report is built.
                if (views.Count > 0)
                    imageSource = MilaTix.Utilities.ImageUtils.BitmapToImageSource(Resources.Done64);
            }

            if (imageSource != null)
            {
                // The report lists the selected ids; view names are added only when a single
                // element was handled.
                reportMessage = string.Join(", ", selected.Select(x => x.Id));
                reportMessage = $"{string.Format(Res.GetString("ViewsGenerateReport"), reportMessage)}{Environment.NewLine}";
                if (views != null && selected.Count == 1)
                    reportMessage += $"{string.Join("", views.Select(x => $"{x.Name}{Environment.NewLine}"))}";
            }
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Element;
            // A user cancel undoes the open transaction and the whole group and clears the report,
            // so no dialog is shown; otherwise both are committed, also after the early Cancelled
            // return.
            if (Progress.WasTerminatedByUser)
            {
                trans.RollBack();
                transGroup.RollBack();
                reportMessage = null;
            }
            else
            {
                trans.Commit();
                transGroup.Commit();
            }

            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
        }

        if (!string.IsNullOrEmpty(reportMessage))
        {
            string reportTitle = $"{Res.GetString("ViewsGenerateReportTitle")}";
            dialogService.ShowOkDialogWithImage(reportTitle, reportMessage, MessageDialogResult.Ok, imageSource);
        }

        return result;
    }

    

    /// <summary>
    /// Ids no longer in the document are skipped, and views are collected into the list. The last
    /// id, if it is a non-view element, becomes the stack host; other non-view elements go to
    /// elementsToDimension. Example: [V1, V2, E1, E2, H] gives views V1 and V2, elements E1 and E2,
    /// and host H. If the last id is a view, the passed-in host value is returned unchanged. This
    /// applies in both modes.
    /// </summary>
    private static FramingHost SetElementsToDimension(UIApplication _uiApp, List<View> views, IList<ElementId> viewElementIds, FramingHost stackViewHostFv, List<Element> elementsToDimension)
    {
        for (var i = 0; i < viewElementIds.Count; i++)
        {
            var elId = viewElementIds[i];
            var elIdElement = _uiApp.ActiveUIDocument.Document.GetElement(elId);
            var v = elIdElement as View;
            if (v != null)
            {
                views.Add(v);
            }
            else if (elIdElement != null)
            {
                if (i == viewElementIds.Count - 1)
                {
                    stackViewHostFv = new FramingHost(elIdElement);
                }
                else
                {
                    elementsToDimension.Add(elIdElement);
                }
            }
        }

        return stackViewHostFv;
    }


    /// <summary>
    /// Outside stack mode the list starts with the host element; in stack mode it starts empty,
    /// with room for all ids but one, and SetElementsToDimension fills it.
    /// </summary>
    private List<Element> SetupElementsToDimension(FramingHost framingHost, IList<ElementId> viewElementIds)
    {
        var elementsToDimension = new List<Element> { framingHost.DirectFrameHost };
        if (_useForStackElements)
            elementsToDimension = new List<Element>(viewElementIds.Count - 1);

        return elementsToDimension;
    }

    //Update Views Data
    private List<Element> StoreViewsData(ref SmartViewElementDataPerisistance elementDataPerisistance, SmartViewsWorkShopmanager conf, List<Element> selected, List<View> views, Element el, string stackViewName, FramingHost stackViewHostFv, List<Element> elementsToDimension)
    {
        if (_useForStackElements)
        {
            var viewElIds = views.Select(x => x.Id).ToList();
            viewElIds.AddRange(elementsToDimension.Select(x => x.Id));
            foreach (var ed in elementsToDimension)
            {
                elementDataPerisistance.AddViewIdsSchemaToElement(ed, viewElIds, conf.ConfigurationName, stackViewName, stackViewHostFv.DirectFrameHost.Id);
            }

            selected = elementsToDimension.DistinctByExt(x => x.Id).ToList();
        }
        else
        {
            elementDataPerisistance.AddViewIdsSchemaToElement(el, views.Select(x => x.Id).ToList(), conf.ConfigurationName);
        }

        return selected;
    }

    /// <summary>
    /// In stack mode the stack host's main vectors are also set here, and each stacked element
    /// becomes its own tag host.
    /// </summary>
    private List<FramingHost> SetViewElements(UIApplication _uiApp, FramingHost framingHost, FramingHost stackViewHostFv, List<Element> elementsToDimension)
    {
        List<FramingHost> framingHostsToTag;
        if (_useForStackElements)
        {
            framingHostsToTag = elementsToDimension.Select(x => new FramingHost(x)).ToList();
            SmartViewsGenerate.SetSmartViewElementMainVectors(stackViewHostFv, _uiApp.ActiveUIDocument.Document);
        }
        else
        {
            framingHostsToTag = new List<FramingHost> { framingHost };
        }

        return framingHostsToTag;
    }

    /// <summary>
    /// Stack mode titles by stack view name; otherwise by the element's mark.
    /// </summary>
    private string SetProgresBarTitle(Element el, string stackViewName)
    {
        string instanceDescription;
        if (_useForStackElements)
        {
            instanceDescription = string.Format(Res.GetString("StackViewsCreatingViewsMessageProgressBar"), stackViewName);
        }
        else
        {
            instanceDescription = $"{string.Format(Res.GetString("MessageProgressBar"), el.GetMark())}";
        }

        return instanceDescription;
    }

    /// <summary>
    /// Does nothing outside stack mode or when there is no backslash. For "A\B\C", the stack view
    /// name becomes A and the configuration name becomes "B\C", because only the first backslash is
    /// cut.
    /// </summary>
    private void SetStackViewAndConfigNames(ref string elSmartViewConfigName, ref string stackViewName)
    {
        if (_useForStackElements && elSmartViewConfigName.Contains('\\'))
        {
            stackViewName = elSmartViewConfigName.Split('\\').FirstOrDefault();
            elSmartViewConfigName = elSmartViewConfigName.Substring(elSmartViewConfigName.IndexOf('\\') + 1); //Removing the stck veiw config name prefix, qe only want to pick the config based on element instance sv config name
        }
    }

    /// <summary>
    /// In stack mode this returns a one-item list holding the first element, which is null when the
    /// input is empty.
    /// </summary>
    private List<Element> SingleElemSelectionForStackViews(List<Element> selected)
    {
        if (_useForStackElements)
        {
            selected = new List<Element> { selected.FirstOrDefault() };
        }

        return selected;
    }

    /// <summary>
    /// Selection filter for both creating and updating smart views. Null elements, elements without
    /// a category and four fixed category ids are rejected. With no persistence object every other
    /// element passes. Creation mode accepts elements without a stored configuration name; update
    /// mode accepts only those with one. Any exception while reading rejects the element.
    /// </summary>
    public class SmartViewsUpdateSelectionFilter : ISelectionFilter
    {
        SmartViewElementDataPerisistance _elementDataPerisistance;

        bool useForCreation = false;

        public SmartViewsUpdateSelectionFilter(SmartViewElementDataPerisistance elementDataPerisistance, bool creation = false)
        {
            _elementDataPerisistance = elementDataPerisistance;
            useForCreation = creation;
        }

        #region ISelectionFilter Members

        public bool AllowElement(Element element)
        {
            if (element == null) return false;
            if (element.Category == null) return false;
            if (element.Category.Id.IntOrLong() == -2000279 || element.Category.Id.IntOrLong() == -2000240 || element.Category.Id.IntOrLong() == -2000267 || element.Category.Id.IntOrLong() == -2000301) return false;
            try
            {
                if (_elementDataPerisistance == null) return true;
                if (useForCreation)
                {
                    return string.IsNullOrEmpty(_elementDataPerisistance.GetSmartViewsConfigName(element));
                }
                else
                {
                    return !string.IsNullOrEmpty(_elementDataPerisistance.GetSmartViewsConfigName(element));
                }
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }

        #endregion
    }
}
