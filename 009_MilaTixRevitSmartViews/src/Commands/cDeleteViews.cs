/*
 * Deletes the views that a smart-view element records and clears or rewrites the references that
 * point to them. Elements come from the current selection, or from one interactive pick when
 * nothing suitable is selected. Each element is handled in its own transaction: its stored view
 * ids are read, views among them are deleted, and every other referenced element has its
 * attached-view list rewritten so it no longer names deleted ids. A progress bar with a cancel
 * button covers the loop, and a report dialog lists the affected elements at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MilaTix.CollectionExtensions;
using MilaTix.CommonControls.UI.DialogService;
using MilaTix.ElementUtils;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Service;
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.FramingExtensions4D.Classes.Utils;
using MilaTix.Revit.SmartViews.Properties;
using MilaTix.Revit.SmartViews.Starts;
using static MilaTix.Revit.SmartViews.Starts.SmartViewsUpdate;
using MilaTix.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using MilaTix.ProgressBar;
using Document = Autodesk.Revit.DB.Document;
using ImageSource = System.Windows.Media.ImageSource;
using Result = Autodesk.Revit.UI.Result;
using Transaction = Autodesk.Revit.DB.Transaction;
using View = Autodesk.Revit.DB.View;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cDeleteViews : IExternalCommand, ICommandStart
    {
        /// <summary>
        /// Never assigned in this class, so it keeps its default value of false when passed to the
        /// data persistence object.
        /// </summary>
        private bool _useForStackElements;

        #region Public methods

        public Result Start(UIApplication _uiApp)
        {
            Result result = Result.Succeeded;
            FramingLocalizationUtils.GetString("messageSelectWallFrameForAssembly");
            var dataImporter = new SmartViewElementDataPerisistance(
                _useForStackElements, isDimension: true);
            SmartViewsUpdateSelectionFilter selectionFilter = new SmartViewsUpdateSelectionFilter(dataImporter,
                false);
            // Only elements that pass the smart-views filter are taken from the current selection.
            List<Element> pickedObjs = SelectionUtils.GetElementsFromSelection(_uiApp.ActiveUIDocument, selectionFilter);

            // With nothing usable selected, the user picks a single element; a cancelled pick
            // leaves the list empty and the loop below does nothing.
            if (pickedObjs.Count == 0)
            {
                var elementPicker =
                    new ElementPicker(_uiApp.ActiveUIDocument, selectionFilter);
                Element pickedObj = elementPicker.PickElement();

                if (pickedObj != null)
                {
                    pickedObjs.Add(pickedObj);
                }
            }
            if (pickedObjs.Count > 0)
            {
                // Show progress bar
                Progress.Show(Localization.GetString("MessageProgressBarDelete"), true);
                Progress.ShowCancelButton();
            }

            // The selection is cleared before any deletion.
            SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
            ImageSource imageSource = null;
            string reporting = "";
            string oneViewReporting = null;
            foreach (Element elem in pickedObjs)
            {
                // A cancel stops the remaining elements, but elements already committed stay
                // deleted.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    break;
                }

                if (elem.IsValidObject)
                {
                    // Each element gets its own transaction, so a failure or cancel on one element
                    // does not undo the elements handled before it.
                    Autodesk.Revit.DB.Transaction tg = new Transaction(elem.Document,
                        Localization.GetString("cDeleteViews"));
                    oneViewReporting = "";
                    try
                    {
                        tg.Start();
                        // The false and true flags read two separate stored lists, the element's
                        // own ids and its attached ids, which are merged into one working list.
                        IList<ElementId> storedElements = dataImporter.RetrieveDataFromElement(elem, false);
                        IList<ElementId> attachedStoredElements = dataImporter.RetrieveDataFromElement(elem, true);
                        attachedStoredElements.ForEachExt(x => storedElements.Add(x));

                        // An element that references nothing has its stored data reset to empty;
                        // the continue still runs the finally block, which commits that reset.
                        if (storedElements == null || storedElements.Count == 0)
                        {
                            dataImporter.StoreDataInElement(elem, null, null, null, null);
                            continue;
                        }

                        // Example: stored ids {101, 102, 101} with 102 as the active view become
                        // {101, 102}, then {101} after 102 is removed below, leaving
                        // orphansToRemove = [102].
                        storedElements = storedElements.Distinct().ToList();

                        // if this is a view, delete all the configuration data first
                        ElementId currentViewId = _uiApp.ActiveUIDocument.Document.ActiveView.Id;
                        
                        List<ElementId> orphansToRemove = null;
                        // The active view is taken out of the delete list and is written back as
                        // the only id the element still references.
                        if (storedElements.Remove(currentViewId))
                        {
                            orphansToRemove = new List<ElementId> { currentViewId };
                        }
                        // The element's own list is rewritten first, and the attached list only
                        // when there was one, so both stop naming views that are about to be
                        // deleted.
                        dataImporter.StoreDataInElement(elem, orphansToRemove, null, null, null);
                        if (attachedStoredElements.Count > 0)
                        {
                            dataImporter.StoreDataInElement(elem, orphansToRemove ,null, null, null, true);
                        }

                      
                        // Collects the ids of views to delete, so the deletion below happens in
                        // one call.
                        IList<ElementId> docsToRemove = new List<ElementId>();


                            foreach (var storedElement in storedElements)
                            {
                                ElementId storedId = storedElement;

                                Document document = _uiApp.ActiveUIDocument.Document;
                                // Ids are resolved in the active document, and ids that no longer
                                // resolve are skipped.
                                Element elementFromDataStorage = document.GetElement(storedId);
                                if (elementFromDataStorage != null)
                                {

                                    // Views are queued for deletion and their names kept for the
                                    // single-element report.
                                    if (elementFromDataStorage is View)
                                    {
                                        oneViewReporting += elementFromDataStorage.Name + Environment.NewLine;

                                        docsToRemove.Add(storedId); // collect the deleted elemets for list report


                                    }
                                    else
                                    {
                                        IList<ElementId> savedAttachedViews;

                                        // A referenced element that is not a view may hold its own
                                        // attached views, and that list must lose every id being
                                        // deleted here.
                                        savedAttachedViews =
                                            dataImporter.RetrieveDataFromElement(elementFromDataStorage, true);
                                        savedAttachedViews = savedAttachedViews.Distinct().ToList();


                                        // Invalid ids are dropped so they are not counted as
                                        // surviving views.
                                        savedAttachedViews.Remove(ElementId.InvalidElementId);


                                        foreach (ElementId Id in storedElements)
                                        {
                                            savedAttachedViews.Remove(Id);
                                        }

                                        // The default keeps the active-view reference, or null,
                                        // when nothing else survives.
                                        IList<ElementId> orphans = orphansToRemove;
                                        string configName = null;

                                        if (savedAttachedViews.Count > 0)
                                        {
                                            configName = dataImporter.GetSmartViewsConfigName(elementFromDataStorage);
                                            orphans = savedAttachedViews.ToList();

                                            // The leftover ids and config name are kept only if at
                                            // least one of them still resolves to a view;
                                            // otherwise the element's attached data is cleared.
                                            if (!orphans.Any(x => _uiApp.ActiveUIDocument.Document.GetElement(x) is View))
                                            {
                                                orphans = null;
                                                configName = null;
                                            }
                                        }


                                        dataImporter.StoreDataInElement(elementFromDataStorage, orphans, configName,
                                            null, null,
                                            true);
                                    }

                        }
                        }
                        // The delete icon is set only when the deletion removed at least one
                        // element, and its presence later decides whether a report is built.
                        if (_uiApp.ActiveUIDocument.Document.Delete(docsToRemove).Count > 0)
                        {
                            imageSource = imageSource ?? Properties.Resources.Delete64.BitmapToImageSource();
                        }


                    }
                    catch
                    {
                        // A failure part way rolls back the element's transaction, so its stored
                        // references stay with views that are still there.
                        tg.RollBack();
                        throw;
                    }
                    finally
                    {
                        // On cancel, the current element's transaction is rolled back and the
                        // pending report text is dropped.
                        if (Progress.WasTerminatedByUser)
                        {
                            if (tg.GetStatus() == TransactionStatus.Started)
                            {
                                tg.RollBack();
                            }
                            reporting = null;
                        }
                        else if (tg.GetStatus() == TransactionStatus.Started)
                        {
                            // A commit that ends rolled back clears the icon, so no deletion
                            // report is produced.
                            if (tg.Commit() == TransactionStatus.RolledBack)
                            {
                                imageSource = null;
                            }
                        }

                        // The bar is hidden in the finally of the first element that reaches it,
                        // so the cancel check at the top of the loop applies only while the bar is
                        // still shown.
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }
                    }
                }
            }

            if (imageSource != null)
            {
                // The report lists the ids of picked elements that are still valid, joined with
                // commas, e.g. "501, 502".
                reporting = string.Join(", ",pickedObjs.Where(x => x.IsValidObject).Select(x => x.Id));
                reporting = string.Format(Localization.GetString("ViewsDeletedReport"), reporting) +
                            Environment.NewLine;

                // View names are added only for a single pick, because oneViewReporting is reset
                // for each element and holds only the last element's names.
                if (oneViewReporting != null && pickedObjs.Count == 1)
                {
                    reporting = reporting + oneViewReporting;
                }
            }



            if (!string.IsNullOrEmpty(reporting))
            {
                string title = Localization.GetString("ViewsGenerateReportTitle");

                var dialogResult = new MessageDialogService().ShowOkDialogWithImage(title, reporting,
                    MessageDialogResult.Ok,
                    imageSource);
            }

            // Always returns Succeeded; failures surface as exceptions rethrown from the loop.
            return result;
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
        #endregion
    }
}
