/*
 * Watches a Revit document through the dynamic update framework and mirrors added, deleted and
 * modified elements into the element browser of the modeless modify form. Registration happens in
 * two ways. The static RegisterUpdater only registers. The instance RegisterUpdater registers and
 * attaches addition, deletion and any-change triggers, filtered by category, to _document.
 * UpdateTriggerCategoriesHandler later swaps those triggers for a new category set. Execute needs
 * modifyFormModless, _document and _uiApp to be set beforehand. It turns new elements into rows,
 * drops rows for ids that no longer resolve, and refreshes modified elements that were neither
 * added nor deleted in the same update.
 */
namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Autodesk.Revit.DB;
    using MilaTix.ElementUtils;
    using MilaTix.Utilities.Extensions;

    /// <summary>
    /// ModifyModlessTriger implements IUpdater.
    /// Data changes within the document are monitored and
    /// pushed to the modeless modify form.
    /// </summary>
    public class ModifyModlessTriger : IUpdater
    {
        /// <summary>
        /// This fixed priority is what GetChangePriority reports to the registry.
        /// </summary>
        private const ChangePriority UpdaterChangePriority = (ChangePriority)6;

        public static bool m_updateActive = false;
        private AddInId addinID = null;
        private UpdaterId updaterID = null;
        /// <summary>
        /// This is the document that triggers are attached to in the instance RegisterUpdater, and
        /// the one Execute reads added and modified elements from.
        /// </summary>
        public Document _document;

        public System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> elementIds;
        public System.EventHandler callbackRefresh;
        /// <summary>
        /// Set through SetModifyForm; Execute dereferences it inside its try block, so a missing
        /// form silently ends every update.
        /// </summary>
        public MODIFY2_TEST modifyFormModless = null;

        /// <summary>
        /// Used for category lookup during registration, and in Execute to compare document paths
        /// with the active document.
        /// </summary>
        public Autodesk.Revit.UI.UIApplication _uiApp;
        Autodesk.Revit.UI.UIDocument _uidoc;

        /// <summary>
        /// The updater id combines the add-in id with a fixed GUID. Every instance built from the
        /// same AddInId therefore has an equal id, which lets the static helpers create throwaway
        /// instances to query or unregister.
        /// </summary>
        public ModifyModlessTriger(AddInId id)
        {
            addinID = id;
            updaterID = new UpdaterId(addinID, new Guid("9770da06-e44f-4a97-bb80-3e67150b37fb"));
        }

        #region [interface implementation]
        /// <summary>
        /// Return the information regarding the updater 
        /// </summary>
        public String GetAdditionalInformation()
        {
            return Ac.Mui.Localization.GetString("messageElemetsStateUpdaterAdditionalInformation");
        }

        /// <summary>
        /// Return change priority 
        /// </summary>
        public ChangePriority GetChangePriority()
        {
            return UpdaterChangePriority;
        }

        /// <summary>
        /// Return updater ID for the updater 
        /// </summary>
        public UpdaterId GetUpdaterId()
        {
            return updaterID;
        }

        /// <summary>
        /// Return updater name
        /// </summary>
        public String GetUpdaterName()
        {
            return Ac.Mui.Localization.GetString("globalCaptionElemetsStateUpdater");
        }

        #endregion

        #region [static methods]

        /// <summary>
        /// An interface want to register and unregister the updater.
        /// Since the class is reenterable, we need to register the 
        /// updater only once when Revit starts the session.
        /// </summary>
        /// <param name="addInId"></param>
        public static void RegisterUpdater(AddInId addInId)
        {
            // The new instance only supplies the id; registration as optional is skipped if that
            // id is already registered.
            IUpdater updater = new ModifyModlessTriger(addInId);
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);
            }
        }

        public void SetModifyForm(ref MODIFY2_TEST modifyFormModless)
        {
            // The ref parameter is only read; the field keeps a reference to the same form object.
            this.modifyFormModless = modifyFormModless;
        }

        /// <summary>
        /// Does nothing when the id is already registered, so categories cannot be changed here;
        /// UpdateTriggerCategoriesHandler does that. Categories come from predefinedCategoriesIds
        /// if any, otherwise from predefinedCategories, otherwise from ChooseCategory with null.
        /// </summary>
        public void RegisterUpdater(
            IUpdater updater,
            List<Category> predefinedCategories = null,
            System.Collections.Generic.HashSet<long> predefinedCategoriesIds = null)
        {
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);

                List<ElementId> CategoryIds = new List<ElementId>();

                ElementFilter elementFilter = null;

                if (predefinedCategoriesIds != null &&
                    predefinedCategoriesIds.Count > 0)
                {
                    var list =
                        CategoryUtils.ChooseCategory(_uiApp,
                                predefinedCategoriesIds);

                    // Only entries with a non-null category and id become trigger categories.
                    foreach (var item in list)
                    {
                        if (item.Value != null
                            && item.Value.Id != null)
                        {
                            CategoryIds.Add(item.Value.Id);
                        }
                    }
                }
                else if (predefinedCategories != null
                    && predefinedCategories.Count > 0)
                {
                    {
                        foreach (var item in predefinedCategories)
                        {
                            // Categories with an invalid id are skipped.
                            if (item != null && item.Id !=
                            Autodesk.Revit.DB.ElementId.InvalidElementId)
                            {
                                CategoryIds.Add(item.Id);
                            }
                        }
                    }
                }
                else
                {
                    var list = CategoryUtils.ChooseCategory(_uiApp,
                        null);
                    foreach (var item in list)
                    {
                        if (item.Value != null
                            && item.Value.Id != null)
                        {
                            CategoryIds.Add(item.Value.Id);
                        }
                    }

                }

                // With no usable category the updater is unregistered again, so it never stays
                // registered without triggers.
                if (CategoryIds.Count == 0)
                {
                    UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
                    return;
                }

                // The false argument keeps the filter non-inverted: it matches elements in the
                // listed categories.
                elementFilter = new ElementMulticategoryFilter(CategoryIds,
                    false);

                // Trigger when: Element add to document
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                                           _document,
                                           elementFilter,
                                           Element.GetChangeTypeElementAddition());

                // Trigger when: Element is removed from document
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                                           _document,
                                           elementFilter,
                                           Element.GetChangeTypeElementDeletion());

                // Trigger when: Element is modified
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                                           _document,
                                           elementFilter,
                                           Element.GetChangeTypeAny());
            }
        }

        public static void UnregisterUpdater(Autodesk.Revit.DB.AddInId addInId)
        {
            try
            {
                // The throwaway instance only supplies the shared id; any failure while
                // unregistering is swallowed.
                IUpdater updater = new ModifyModlessTriger(addInId);
                if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                {
                    UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Get updated data for monitored changes
        /// </summary>
        public void Execute(Autodesk.Revit.DB.UpdaterData data)
        {
            try
            {
                // When the browser's ExecuteUpdater flag is off, the whole update is skipped.
                if (modifyFormModless.elementBrowser.ExecuteUpdater)
                {


                    ICollection<Autodesk.Revit.DB.ElementId> modifiedElements;
                    ICollection<Autodesk.Revit.DB.ElementId> deletedElements;
                    ICollection<Autodesk.Revit.DB.ElementId> addedElements = data.GetAddedElementIds();

                    List<Element> newElems = new List<Element>();
                    foreach (ElementId id in addedElements)
                    {
                        // Added elements are looked up in _document rather than the document
                        // carried by the update data.
                        var el = CollectorUtils.GetElement(this._document, id);
                        // The browser's Check decides which new elements belong in its table.
                        if (modifyFormModless.elementBrowser.Check(el))
                            newElems.Add(el);
                    }

                    if (newElems != null && newElems.Count > 0)
                    {
                        try
                        {
                            var specifiedParametersFileName =
                                    modifyFormModless.elementBrowser
                                    ._specifiedParametersFileName;

                            // Group names come from the browser's parameter file, so new rows get
                            // the same field groups as the existing ones.
                            MilaTix.Global.ElementFieldGroups groupNames =
                                    modifyFormModless.GetAgregattedGroups(
                                        specifiedParametersFileName, false);

                            ElementsToDataTable elementsToDataTable =
                                    new ElementsToDataTable(false);

                            var ecsList =
                                new System.Collections.Generic.List<
                                            MilaTix.ElementExtentions.ElementInfoCS>();

                            Autodesk.Revit.DB.Element currentElement;
                            MilaTix.ElementExtentions.ElementInfoCS eics;

                            foreach (Element item in newElems)
                            {
                                if ((item != null) && (item.Document != null))
                                {
                                    currentElement = item;
                                    eics =
                                        new MilaTix.ElementExtentions.
                                            ElementInfoCS(
                                                currentElement,
                                                false);

                                    // Each wrapper's fields are initialized against its own
                                    // document only.
                                    List<Autodesk.Revit.DB.Document> docs =
                                        new List<Document>() { currentElement.Document };

                                    eics.InitalizeFieldsByGroups(currentElement, docs, false, groupNames);

                                    // Elements whose document path differs from the active
                                    // document's path are marked read-only.
                                    if (this._uiApp.ActiveUIDocument.Document.PathName != currentElement.Document.PathName)
                                    {
                                        eics.ReadOnly = true;
                                    }

                                    ecsList.Add(eics);
                                }
                            }




                            // The ref arguments let BuildTable update the browser's shared
                            // parameter and grouping collections while it builds the new rows.
                            DataTable dt =
                                elementsToDataTable.BuildTable(
                                    ecsList,
                                    modifyFormModless.elementBrowser.hiddenColumns,
                                    ref modifyFormModless.elementBrowser.allParameters,
                                    ref modifyFormModless.elementBrowser.commonParameters,
                                    modifyFormModless.elementBrowser._allDocuments,
                                    false,
                                    true,
                                    ref modifyFormModless.elementBrowser.groupingParameters);



                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // Values are copied by column name into a new browser row. A
                                // column missing from dt throws, the exception is ignored, and
                                // that cell keeps its default value, so the row is still added.
                                foreach (DataRow dr in dt.Rows)
                                {
                                    DataRow newRow =
                                        modifyFormModless.elementBrowser._dataTable.NewRow();
                                    foreach (DataColumn dc in modifyFormModless.elementBrowser._dataTable.Columns)
                                    {
                                        try
                                        {
                                            newRow[dc.ColumnName] = dr[dc.ColumnName];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    modifyFormModless.elementBrowser._dataTable.Rows.Add(newRow);
                                }

                                // The tree view is told about the new rows after they have been
                                // added to the browser table.
                                modifyFormModless.elementBrowser.
                                    bidBrowser.
                                    AddNewDataRowentryToTreeView();
                            }

                            modifyFormModless.elementBrowser.AddNewDataRowsToGrid(dt);
                        }
                        catch (Exception)
                        {

                        }
                    }

                    deletedElements = data.GetDeletedElementIds();

                    if (deletedElements != null && deletedElements.Count > 0)
                    {
                        var doc = data.GetDocument();

                        HashSet<long> ids = new HashSet<long>();
                        foreach (var item in deletedElements)
                        {
                            if (item != null)
                            {
                                if (ids.Contains(item.IntOrLong()) == false)
                                {
                                    // Only ids that no longer resolve in the document are removed.
                                    // For example, if id 100 returns null it is collected; if it
                                    // still resolves, its row stays.
                                    var el = CollectorUtils.GetElement(doc, item);
                                    if (el == null)
                                    {
                                        ids.Add(item.IntOrLong());
                                    }
                                }
                            }
                        }

                        // The rows are removed from the tree view's table first, then from the
                        // grid.
                        modifyFormModless.elementBrowser.bidBrowser.RemoveElementsFromDataTableTreeView(ids);

                        modifyFormModless.elementBrowser.RemoveDataRowsFromGrid(ids);
                    }

                    modifiedElements = data.GetModifiedElementIds();
                    if (modifiedElements != null)
                    {


                        // Each modified element is refreshed only if it is in the browser's
                        // selected categories and was not also added or deleted in this update.
                        foreach (var item in modifiedElements)
                        {
                            bool continueParentLooop = false;
                            long idWindowsModifiedElementId = item.IntOrLong();
                            var element = CollectorUtils.GetElement(this._document, item);

                            if (modifyFormModless.elementBrowser.IsElementInSelectedCategories(element))
                            {
                                // An id that also appears among added elements was already turned
                                // into a row above. For example, id 200 reported as both added and
                                // modified gets only the addition handling.
                                if (addedElements != null)
                                {
                                    foreach (var itemAdded in addedElements)
                                    {
                                        if (itemAdded.IntOrLong() == idWindowsModifiedElementId)
                                        {
                                            continueParentLooop = true;
                                            break;
                                        }
                                    }
                                }

                                if (continueParentLooop == false)
                                {
                                    // An id that is also among deleted elements is skipped, since
                                    // its row was handled by the removal step.
                                    if (deletedElements != null)
                                    {
                                        foreach (var itemDeleted in deletedElements)
                                        {
                                            if (itemDeleted.IntOrLong() == idWindowsModifiedElementId)
                                            {
                                                continueParentLooop = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (continueParentLooop == false)
                                    {
                                        modifyFormModless.elementBrowser.UpdateData(element);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }



        /// <summary>
        /// Replaces the category triggers of an already registered updater on the given document.
        /// Nothing changes if the updater is not registered, the list is empty, or every category
        /// id is invalid; the old triggers then stay in place. Exceptions are swallowed.
        /// </summary>
        public static void UpdateTriggerCategoriesHandler(
            Autodesk.Revit.DB.AddInId addInId,
            Autodesk.Revit.DB.Document doc,
            List<Category> predefinedCategories)
        {
            try
            {
                if (addInId != null && doc != null && predefinedCategories != null)
                {
                    IUpdater updater = new ModifyModlessTriger(addInId);
                    if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                    {
                        if (predefinedCategories != null && predefinedCategories.Count > 0)
                        {
                            List<ElementId> CategoryIds = new List<ElementId>();

                            foreach (var item in predefinedCategories)
                            {
                                if (item != null && item.Id != Autodesk.Revit.DB.ElementId.InvalidElementId)
                                {
                                    CategoryIds.Add(item.Id);
                                }
                            }

                            if (CategoryIds.Count > 0)
                            {
                                // Removing the older triggers registered.
                                UpdaterRegistry.RemoveDocumentTriggers
                                    (updater.GetUpdaterId(), doc);

                                // The new filter is built only after the old triggers have been
                                // removed, so previously watched categories no longer fire.
                                ElementFilter elementFilter =
                                    new ElementMulticategoryFilter(CategoryIds, false);

                                // Trigger when: Element add to document
                                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                                                           doc,
                                                           elementFilter,
                                                           Element.GetChangeTypeElementAddition());

                                // Trigger when: Element is removed from document
                                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                                                           doc,
                                                           elementFilter,
                                                           Element.GetChangeTypeElementDeletion());

                                // Trigger when: Element is modified
                                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(),
                                                           doc,
                                                           elementFilter,
                                                           Element.GetChangeTypeAny());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        #endregion [static methods]
    }
}
