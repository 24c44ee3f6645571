/*
 * Decides which entries of the element grid's context menu are shown or enabled each time the menu
 * opens, and runs the gravity point insertion commands. cmGrid_Opening reads the selected elements
 * and columns from _elementBrowser and runs a set of per-item helpers. It then branches on whether
 * the selection shares one category: if not, category-specific items are hidden in one pass; if
 * so, each item asks its command class whether it applies. RemoveDoubleSeparators runs last, so it
 * sees the final visibility of every item. The insert commands collect generic model family
 * symbols whose hosting behavior is None, let the user pick one, and place an instance at each
 * selected element's gravity location, passing points through link transforms where needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementUtils;
using XYZ = Autodesk.Revit.DB.XYZ;
using MilaTix.ProgressBar;
using System.Windows.Documents;
using System.Data;
using MilaTix.Revit.Extentions.Common.Controls.SwingDirection;
using Instance = Autodesk.Revit.DB.Instance;
using MessageBox = System.Windows.Forms.MessageBox;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using static MilaTix.Utilities.GuiControlUtils;
using MilaTix.Common;
using MilaTix.Common.Excecutors;
using MilaTix.Utilities.Extensions;
using System.Text;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
        /// <summary>
        /// Handler for the grid context menu opening. Each helper and branch writes Visible or
        /// Enabled only on its own items, so an item a branch doesn't touch keeps the state set
        /// earlier in this call or at a previous opening. Any exception is swallowed so the menu
        /// still opens, possibly with some items left in their prior state.
        /// </summary>
        public virtual void cmGrid_Opening(object sender, EventArgs e)
        {
            try
            {
                // The selection is read from the browser at every opening rather than cached, so
                // the menu reflects the rows highlighted when the user right-clicks.
                List<Element> elements = _elementBrowser.GetSelectedElements();

                // categoryId is filled through the out parameter and is read only in the
                // single-category branch, when exactly one element is selected.
                ElementId categoryId = null;
                //Checks if all selected elements are from same category.
                bool elementSameCategory =
                    IsElementsOfSingleCategory(elements, out categoryId);

                List<DataGridViewColumn> columns = _elementBrowser.GetSelectedColumns();

                // Change Value ends up enabled only for one selected column whose parameter is
                // writable and of a material or family type data type on every element; see
                // SetChangeValueEnable.
                SetChangeValueEnable(columns, elements);

                // This runs before the category branch, so when the categories are mixed its
                // result is overridden further down, where Calculate Value is disabled outright.
                SetCalculateValueEnabled(columns, elements);

                // The three visibility helpers here don't depend on the category check and run at
                // every opening.
                SetInsertGravityPointMenuItemVisibility(elements);

                SetFlatUniformatAndOmniClassReaderMenuItemVisibility();

                SetUniformatAndOmniClassReaderMenuItemVisibility(elements);

                // When IsElementsOfSingleCategory returns false, every category-specific command
                // is hidden without any per-item check, and Calculate Value and Copy Value are
                // disabled.
                if (!elementSameCategory)
                {
                    menuItemSortMark.SetMenuItemVisible(false);
                    menuItemSetZone.SetMenuItemVisible(false);
                    menuItemCalculateAreas.SetMenuItemVisible(false);

                    // These helpers take a flag and apply it to their own items; the same pair is
                    // switched together from one check in the single-category branch.
                    SetRecalculateSharedCoordinatesMenu(false);
                    SetCalculateElevationsMenu(false);

                    menuItemCopyHostElementMark.SetMenuItemVisible(false);
                    SetSetFramingLocationMarkMenu(false);

                    menuItemSetSwingDirection.SetMenuItemVisible(false);
                    menuItemShowRoomData.SetMenuItemVisible(false);
                    menuItemReplaceWindow.SetMenuItemVisible(false);
                    menuItemReplaceDoor.SetMenuItemVisible(false);
                    menuItemReplaceCurtainWallWithWindow.SetMenuItemVisible(false);

                    menuItemCalculateOrientation.SetMenuItemVisible(false);
                    menuItemWriteHandFlipOrientation.SetMenuItemVisible(false);

                    menuItemAllowWallJoinsAtEnd.SetMenuItemVisible(false);
                    menuItemDisallowWallJoinsAtEnd.SetMenuItemVisible(false);
                    menuItemAllowWallJoinsAtEndOnlyIntersections.SetMenuItemVisible(false);
                    menuItemDisallowWallJoinsAtEndOnlyIntersections.SetMenuItemVisible(false);
                    menuItemWallJoins.SetMenuItemVisible(false);
                    menuItemReplaceType.SetMenuItemVisible(false);
                    menuItemChangeType.SetMenuItemVisible(false);

                    // Disabling here overrides whatever SetCalculateValueEnabled set above.
                    _elementBrowser.miCalculateValue.SetMenuItemEnabled(false);
                    _elementBrowser.menuItemCopyValue.SetMenuItemEnabled(false);
                }
                else
                {
                    // Sort Mark is only shown here when initSortMark is set; otherwise its
                    // visibility is left unchanged from earlier openings.
                    if (initSortMark)
                    {
                        if (menuItemSortMark != null)
                            menuItemSortMark.Visible = true;
                    }

                    // Each item below is null-checked before use, so a missing item is skipped
                    // rather than throwing and aborting the rest of the branch.
                    if (menuItemReplaceType != null)
                        menuItemReplaceType.Visible = SetReplaceTypeVisible(elements, _uiApp);

                    if (menuItemChangeType != null)
                        menuItemChangeType.Visible = SetChangeTypeVisible(elements, _uiApp);
                   

                    // Order matters: Replace Type is set first and then hidden again when Replace
                    // Door or Replace Window applies, so it never shows next to them; reversing
                    // these steps would let the first assignment win.
                    if ((SetReplaceDoorVisible(elements, _uiApp)) || (SetReplaceWindowVisible(elements, _uiApp)))
                        if (menuItemReplaceType != null)
                            menuItemReplaceType.Visible = false;

                    if (menuItemShowRoomData != null)
                        menuItemShowRoomData.Visible = RoomsData.SetShowRoomDataMenu(elements, _uiApp);

                    if (menuItemReplaceWindow != null)
                        menuItemReplaceWindow.Visible = SetReplaceWindowVisible(elements, _uiApp);
                    if (menuItemReplaceDoor != null)
                        menuItemReplaceDoor.Visible = SetReplaceDoorVisible(elements, _uiApp);
                    if (menuItemReplaceCurtainWallWithWindow != null)
                        menuItemReplaceCurtainWallWithWindow.Visible = SetReplaceCurtainWallWithWindow(elements, _uiApp);

                    // With one selected element, the list is swapped for every element of that
                    // category from the browser. The checks from Calculate Areas onward
                    // (elevations, host mark, framing mark, swing direction, orientation, wall
                    // joins) then judge the whole category, while the checks above still used the
                    // original selection.
                    if (elements.Count == 1)
                    {
                        elements = _elementBrowser.GetAllElementsAsElementsForCategory(categoryId.IntOrLong());
                    }

                    // SetMenuItemSetZone receives only _uiApp, so this item's visibility doesn't
                    // depend on the selection.
                    if (menuItemSetZone != null)
                        menuItemSetZone.Visible = SetMenuItemSetZone( _uiApp);

                    if (menuItemCalculateAreas != null)
                    {
                        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateAreas.SetCalculateAreasMenu(elements, _uiApp))
                            menuItemCalculateAreas.Visible = true;
                        else
                            menuItemCalculateAreas.Visible = false;
                    }

                    // The elevation and shared-coordinate items are switched together from one
                    // check; if the check throws, the empty catch leaves both as they were and the
                    // rest of the branch still runs.
                    try
                    {
                        if (MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateElevations.SetCalculateElevationsMenu(elements, _uiApp))
                        {
                            SetCalculateElevationsMenu(true);
                            SetRecalculateSharedCoordinatesMenu(true);
                        }
                        else
                        {
                            SetCalculateElevationsMenu(false);
                            SetRecalculateSharedCoordinatesMenu(false);
                        }
                    }
                    catch { }

                    if (menuItemCopyHostElementMark != null)
                        menuItemCopyHostElementMark.Visible = CopyHostElementMarkCommand.SetCopyHostElementMarkMenu(elements, _uiApp);

                    if (menuItemSetFramingLocationMark != null)
                        menuItemSetFramingLocationMark.Visible = MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.SetFramingLocationMark.SetSetFramingLocationMarkMenu(elements, _uiApp);

                    if (menuItemSetSwingDirection != null)
                        menuItemSetSwingDirection.Visible = MilaTix.Revit.Extentions.Common.Controls.SwingDirection.SwingDirection.SetSetSwingDirectionMenu(elements, _uiApp);

                    // Hand/flip writing uses its own helper, which needs every element to be a
                    // FamilyInstance; see below.
                    SetWriteHandFlipOrientationVisible(elements);

                    if (menuItemCalculateOrientation != null)
                        menuItemCalculateOrientation.Visible = OrientationServices.SetWriteOrientationMenu(elements, _uiApp);

                    try
                    {
                        // The wall join items share one check, computed once and only if at least
                        // one of the five items exists.
                        if (menuItemAllowWallJoinsAtEnd != null ||
                        menuItemDisallowWallJoinsAtEnd != null ||
                        menuItemAllowWallJoinsAtEndOnlyIntersections != null ||
                        menuItemDisallowWallJoinsAtEndOnlyIntersections != null ||
                        menuItemWallJoins != null)
                        {
                            bool setMenu = SetAllowDisallowWallJoinsEndMenu(elements, _uiApp);
                            // enabled is constant, so each existing allow/disallow item is enabled
                            // whatever setMenu returns; menuItemWallJoins only gets its visibility
                            // set.
                            bool enabled = true;
                            if (menuItemAllowWallJoinsAtEnd != null)
                            {
                                menuItemAllowWallJoinsAtEnd.Visible = setMenu;
                                menuItemAllowWallJoinsAtEnd.Enabled = enabled;
                            }
                            if (menuItemDisallowWallJoinsAtEnd != null)
                            {
                                menuItemDisallowWallJoinsAtEnd.Visible = setMenu;
                                menuItemDisallowWallJoinsAtEnd.Enabled = enabled;
                            }
                            if (menuItemAllowWallJoinsAtEndOnlyIntersections != null)
                            {
                                menuItemAllowWallJoinsAtEndOnlyIntersections.Visible = setMenu;
                                menuItemAllowWallJoinsAtEndOnlyIntersections.Enabled = enabled;
                            }
                            if (menuItemDisallowWallJoinsAtEndOnlyIntersections != null)
                            {
                                menuItemDisallowWallJoinsAtEndOnlyIntersections.Visible = setMenu;
                                menuItemDisallowWallJoinsAtEndOnlyIntersections.Enabled = enabled;
                            }
                            if (menuItemWallJoins != null)
                            {
                                menuItemWallJoins.Visible = setMenu;
                            }
                        }
                    }
                    catch { }
                }

                // Runs after both branches so the separator cleanup sees the final visibility of
                // all items.
                RemoveDoubleSeparators();
            }
            catch (Exception)
            {
            }
        }

        public void RemoveDoubleSeparators()
        {
            try
            {
                // For each separator, scan forward. Unavailable items are skipped. If another
                // separator comes before any available item, this separator is hidden, so a run of
                // them shrinks to its last one. The outer bound stops one short because the last
                // item has nothing after it. Each separator is shown first, then hidden if needed.
                for (int i = 0; i < (GridContextMenu.Items.Count - 1); i++)
                {
                    if (GridContextMenu.Items[i] is ToolStripSeparator)
                    {
                        // Resetting to visible first lets a separator hidden at an earlier opening
                        // come back when the items around it reappear.
                        GridContextMenu.Items[i].Visible = true;
                        for (int j = i + 1; j < GridContextMenu.Items.Count; j++)
                        {
                            if (GridContextMenu.Items[j] is ToolStripSeparator)
                            {
                                // Example: items [separator A, hidden item, separator B, visible
                                // item]. For A the hidden item is skipped, B hides A, and the
                                // visible item ends the scan; for B the visible item ends the scan
                                // at once, so only B shows.
                                GridContextMenu.Items[i].Visible = false;
                            }
                            else
                            {
                                // Available is read instead of Visible because a ToolStripItem's
                                // Visible getter returns false while its owning menu isn't
                                // displayed, which is the case during Opening, whereas Available
                                // reports the item's own setting.
                                if (GridContextMenu.Items[j].Available)
                                {
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows Write Hand/Flip Orientation only when the selection is non-empty and every element
        /// is a FamilyInstance that belongs to the active UI document and has a category. An
        /// element from another document, or one without a category, hides the item and returns at
        /// once. Example: three elements of which two are family instances give famInst 2, which
        /// differs from Count 3, so the item is hidden.
        /// </summary>
        private void SetWriteHandFlipOrientationVisible(List<Element> elements)
        {
            if (menuItemWriteHandFlipOrientation != null)
            {
                int famInst = 0;
                foreach (Element el in elements)
                {
                    if (!DocumentUtils.IsActiveUIDocument(_uiApp, el.Document))
                    {
                        menuItemWriteHandFlipOrientation.Visible = false;
                        return;
                    }
                    if (el.Category == null)
                    {
                        menuItemWriteHandFlipOrientation.Visible = false;
                        return;
                    }
                    if (el is FamilyInstance)
                    {
                        famInst = famInst + 1;
                    }
                }

                // The famInst != 0 test hides the item for an empty selection, where 0 == Count
                // alone would show it.
                if ((famInst == elements.Count) && (famInst != 0))
                {
                    menuItemWriteHandFlipOrientation.Visible = true;
                }
                else
                {
                    menuItemWriteHandFlipOrientation.Visible = false;
                }
            }
        }

        /// <summary>
        /// Only ever disables Calculate Value; when every check passes it leaves the item in
        /// whatever state it already had. It disables when any selected column is one of the
        /// browser's group fields, or when any element's parameter for any selected column is
        /// read-only or not stored as a double. A parameter that can't be found on an element is
        /// skipped rather than counted against it.
        /// </summary>
        private void SetCalculateValueEnabled(List<DataGridViewColumn> selectedColumns, List<Element> selectedElements)
        {
            try
            {
                if (_elementBrowser.miCalculateValue != null)
                {
                    foreach (string groupField in _elementBrowser.bidBrowser._groupFields)
                    {
                        foreach (DataGridViewColumn dgvc in selectedColumns)
                        {
                            if (groupField == dgvc.Name)
                            {
                                _elementBrowser.miCalculateValue.SetMenuItemEnabled(false);
                                return;
                            }
                        }
                    }

                    foreach (Element element in selectedElements)
                    {
                        foreach (DataGridViewColumn col in selectedColumns)
                        {
                            bool isType = false;
                            // isType is passed by ref but not read afterwards here.
                            var parameter = ParameterUtilsAc.GetParameter_InstanceOrType(element, col.Name, ref isType);

                            if (parameter != null)
                            {
                                if (parameter.IsReadOnly || parameter.StorageType != StorageType.Double)
                                {
                                    _elementBrowser.miCalculateValue.SetMenuItemEnabled(false);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Enables Change Value only when exactly one column is selected, that column isn't a group
        /// field, and for each selected element the parameter named by the column exists, is
        /// writable, and is either an ElementId parameter with the material reference data type or
        /// has a data type that IsFamilyTypeForgeId accepts. An empty element list passes every
        /// check and enables the item. The item is looked up by name among cmGrid's items, so
        /// nothing happens if no item has that name or it isn't a ToolStripMenuItem.
        /// </summary>
        public void SetChangeValueEnable(List<DataGridViewColumn> selectedColumns,
            List<Element> selectedElements)
        {
            ToolStripMenuItem itemMenuItem = null;

            try
            {
                itemMenuItem = _elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"] as ToolStripMenuItem;

                if (itemMenuItem != null)
                {
                    // Zero columns or several columns both disable the item.
                    if (selectedColumns.Count != 1)
                    {
                        itemMenuItem.SetMenuItemEnabled(false);
                        return;
                    }
                    string selectedColumnName = selectedColumns[0].Name;

                    foreach (string groupField in _elementBrowser.bidBrowser._groupFields)
                    {
                        if (groupField == selectedColumnName)
                        {
                            itemMenuItem.SetMenuItemEnabled(false);
                            return;
                        }
                    }

                    foreach (Element element in selectedElements)
                    {
                        bool isType = false;
                        var parameter = ParameterUtilsAc.GetParameter_InstanceOrType(element, _elementBrowser.GetSelectedColumns()[0].Name, ref isType);
                        if (parameter == null)
                        {
                            itemMenuItem.SetMenuItemEnabled(false);
                            return;
                        }
                        if (parameter.IsReadOnly)
                        {
                            itemMenuItem.SetMenuItemEnabled(false);
                            return;
                        }
                        // Example: a writable double parameter fails both tests and disables the
                        // item; a writable ElementId parameter whose data type is the material
                        // reference passes the first test and keeps the loop going.
                        if (!(parameter.StorageType == StorageType.ElementId && parameter.Definition.GetDataType() == SpecTypeId.Reference.Material)
                            && !UnitUtilities.MyUnit.IsFamilyTypeForgeId(parameter.Definition.GetDataType()))
                        {
                            itemMenuItem.SetMenuItemEnabled(false);
                            return;
                        }
                    }
                    itemMenuItem.SetMenuItemEnabled(true);
                }
            }
            catch (Exception ex)
            {
                // Any exception raised by the lookups or parameter checks leaves the item
                // disabled.
                itemMenuItem.SetMenuItemEnabled(false);
            }
        }

        /// <summary>
        /// The flat classification items start hidden and are shown only when cells are selected,
        /// exactly one column is selected, and the first selected cell holds strings and isn't
        /// read-only. Only that first selected cell is examined.
        /// </summary>
        private void SetFlatUniformatAndOmniClassReaderMenuItemVisibility()
        {
            try
            {
                if (menuItemUniformatClassificationFlat != null && menuItemOmniClassClassificationFlat != null)
                {
                    menuItemUniformatClassificationFlat.Visible = false;
                    menuItemOmniClassClassificationFlat.Visible = false;

                    // The count check guards the SelectedCells[0] access below.
                    if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0)
                    {
                        List<DataGridViewColumn> columns = _elementBrowser.bidBrowser.GetSelectedColumns();

                        if (columns != null)
                        {
                            if (columns.Count == 1)
                            {
                                if (_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ValueType == typeof(string) && !_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ReadOnly)
                                {
                                    menuItemUniformatClassificationFlat.Visible = true;
                                    menuItemOmniClassClassificationFlat.Visible = true;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Handles two groups of items. The Uniformat and OmniClass items start visible and are
        /// hidden when the selection is empty or any element's category disallows bound parameters;
        /// elements without a category are ignored. The CCS items are handled in a separate try
        /// below, so a failure in the first group doesn't affect them.
        /// </summary>
        private void SetUniformatAndOmniClassReaderMenuItemVisibility(List<Element> selectedElements)
        {
            try
            {
                if (menuItemUniformatClassification != null && menuItemOmniClassClassification != null)
                {
                    menuItemUniformatClassification.Visible = true;
                    menuItemOmniClassClassification.Visible = true;

                    // A null or empty list hides both items.
                    if (selectedElements != null && selectedElements.Count > 0)
                    {
                        foreach (Element el in selectedElements)
                        {
                            if (el != null && el.Category != null && el.Category.Id != null)
                            {
                                // One category that disallows bound parameters is enough to hide
                                // both; the break ends the scan.
                                if (!el.Category.AllowsBoundParameters)
                                {
                                    menuItemUniformatClassification.Visible = false;
                                    menuItemOmniClassClassification.Visible = false;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        menuItemUniformatClassification.Visible = false;
                        menuItemOmniClassClassification.Visible = false;
                    }
                }
            }
            catch
            {
                // Any failure in this group hides both items.
                menuItemUniformatClassification.Visible = false;
                menuItemOmniClassClassification.Visible = false;
            }

            // The two CCS space classification items show unless some categorized element has a
            // category outside spaceCategories or one that disallows bound parameters. The update
            // item depends on its own test instead: at least one qualifying element must already
            // have the column_CCSSpaceClassCode parameter. With an empty list neither loop runs,
            // so visible stays true and setCunecoCCSVisible stays false.
            if (menuItemCCSSpaceFunctionClassification != null)
            {
                try
                {
                    // Holds the category ids accepted by this check; membership is tested on
                    // IntOrLong of each element's category id.
                    HashSet<long> spaceCategories = new HashSet<long>();
                    spaceCategories.Add(-2003600);
                    spaceCategories.Add(-2000160);
                    spaceCategories.Add(-2003200);

                    bool visible = true;
                    bool setCunecoCCSVisible = false;
                    foreach (Element el in selectedElements)
                    {
                        if (el != null && el.Category != null && el.Category.Id != null)
                        {
                            if (!el.Category.AllowsBoundParameters || !spaceCategories.Contains(el.Category.Id.IntOrLong()))
                            {
                                visible = false;
                                break;
                            }
                        }
                    }

                    // This loop doesn't depend on the first: one qualifying element with the
                    // parameter is enough. Example: a qualifying element that has the parameter,
                    // selected together with an element of another category, hides the two
                    // classification items but shows the update item.
                    foreach (Element el in selectedElements)
                    {
                        if (el != null && el.Category != null && el.Category.Id != null)
                        {
                            if (el.Category.AllowsBoundParameters && spaceCategories.Contains(el.Category.Id.IntOrLong()))
                            {
                                if (ParameterUtilsAc.GetParameter(el, Revit.Extentions.UniformatClasificationReader.GlobalParameters.column_CCSSpaceClassCode) != null)
                                {
                                    setCunecoCCSVisible = true;
                                    break;
                                }
                            }
                        }
                    }

                    menuItemCCSSpaceFunctionClassification.Visible = visible;

                    if (menuItemCunecoCCSSpaceFunctionClassification != null)
                    {
                        menuItemCunecoCCSSpaceFunctionClassification.Visible = visible;
                    }
                    if (menuItemCunecoUpdateCCSClassifications != null)
                    {
                        menuItemCunecoUpdateCCSClassifications.Visible = setCunecoCCSVisible;
                    }
                }
                catch
                {
                    // On any failure, including a null selectedElements reaching the foreach, all
                    // three CCS items are hidden.
                    menuItemCCSSpaceFunctionClassification.Visible = false;

                    if (menuItemCunecoCCSSpaceFunctionClassification != null)
                    {
                        menuItemCunecoCCSSpaceFunctionClassification.Visible = false;
                    }
                    if (menuItemCunecoUpdateCCSClassifications != null)
                    {
                        menuItemCunecoUpdateCCSClassifications.Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Shows both gravity point items only when the selection is non-empty and every element
        /// has a category whose id is in allowedCategories. Unlike the Uniformat check, an element
        /// without a category hides both items here, as does one whose category isn't listed;
        /// either case returns at once. Example: with two elements, the second having an unlisted
        /// category, both items are hidden when the loop reaches it.
        /// </summary>
        private void SetInsertGravityPointMenuItemVisibility(List<Element> selectedElements)
        {
            if (menuItemInsertGravityPoints != null && menuItemInsertOneGravityPoint != null)
            {
                menuItemInsertGravityPoints.Visible = true;
                menuItemInsertOneGravityPoint.Visible = true;

                List<long> allowedCategories = new List<long>();
                allowedCategories.Add(-2000011);
                allowedCategories.Add(-2000035);
                allowedCategories.Add(-2000032);
                allowedCategories.Add(-2000100);
                allowedCategories.Add(-2001300);
                allowedCategories.Add(-2001330);
                allowedCategories.Add(-2001320);

                if (selectedElements != null && selectedElements.Count > 0)
                {
                    foreach (Element el in selectedElements)
                    {
                        if (el != null && el.Category != null && el.Category.Id != null)
                        {
                            if (!allowedCategories.Contains(el.Category.Id.IntOrLong()))
                            {
                                menuItemInsertGravityPoints.Visible = false;
                                menuItemInsertOneGravityPoint.Visible = false;
                                return;
                            }
                        }
                        else
                        {
                            menuItemInsertGravityPoints.Visible = false;
                            menuItemInsertOneGravityPoint.Visible = false;
                            return;
                        }
                    }
                }
                else
                {
                    menuItemInsertGravityPoints.Visible = false;
                    menuItemInsertOneGravityPoint.Visible = false;
                }
            }
        }

        #region MenuCommands

        /// <summary>
        /// Builds a GravityPointManager from the localized command title, a true flag and a library
        /// location derived from the active document's display unit system and the browser's
        /// library location. The calls run in order and each depends on the one before: check that
        /// a suitable generic family exists, get the selection or prompt for one, gather
        /// information on all documents, then insert by mass. A false result from either check
        /// stops quietly, and exceptions are swallowed.
        /// </summary>
        private void menuItemInsertOneGravityPoint_Click(object sender, EventArgs e)
        {
            try
            {
                var gpm = new GravityPoint.GravityPointManager(_uiApp, Localization.GetString("menuItemInsertOneGravityPoint"), true, Utilities.LibraryUtilities.GetLibraryLocation(_uiApp.ActiveUIDocument.Document.DisplayUnitSystem, _elementBrowser.BidLibraryLocation, true));
                if (gpm.CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint())
                {
                    if (gpm.RetrieveOrPromptToGetSelectedElements())
                    {
                        gpm.FillAllDocumentsInformation();
                        gpm.InsertGravityPointsByMass();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the insertion body through TaskExecutor.ExecuteTaskModalOrModless, passing the
        /// handler's arguments on unchanged along with an empty string.
        /// </summary>
        private void menuItemInsertGravityPoint_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemInsertGravityPoint_ClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Places one instance of a user-chosen family symbol at the gravity location of each
        /// selected element. Candidates are the generic model category's family symbols whose
        /// hosting behavior is None; if there are none, the user is told and nothing else happens.
        /// Locations come from GetLocationPointForGravityCenter, which also starts the message text
        /// that later collects per-element errors.
        /// </summary>
        private void menuItemInsertGravityPoint_ClickTask(object sender, EventArgs e)
        {
            try
            {
                // The category id is built from the number given here through
                // ElementIdWrapper.Create.
                ElementId genericModelCategoryId = ElementIdWrapper.Create(-2000151);

                HashSet<ElementId> pointBasedGenericFamilySymbolIds = new HashSet<ElementId>();

                foreach (Element fs in new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(genericModelCategoryId).WhereElementIsElementType().ToElements())
                {
                    if (fs is FamilySymbol)
                    {
                        FamilySymbol fsGen = (FamilySymbol)fs;
                        if (MilaTix.ElementUtils.HostUtils.GetFamilyHostingBehavior(fsGen) == FamilyHostingBehavior.None)
                            pointBasedGenericFamilySymbolIds.Add(fsGen.Id);
                    }
                }

                if (pointBasedGenericFamilySymbolIds == null || (pointBasedGenericFamilySymbolIds != null && pointBasedGenericFamilySymbolIds.Count == 0))
                {
                    MessageBox.Show(Localization.GetString("messageNoPointBasedGenericSymbols"), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                List<Element> elements = _elementBrowser.GetSelectedElements();
                // elementsCount is the selection size and serves as the total in the result
                // message even when fewer elements got a location. Example: 5 selected, 4 located,
                // 3 created reports 3 against 5.
                int elementsCount = elements.Count;
                int processedElementsCount = 0;
                string message = string.Empty;

                Dictionary<Element, XYZ> locationsForGravityPoints = MilaTix.Revit.Extentions.GravityPoint.GravityPointManager.GetLocationPointForGravityCenter(elements, ref message);

                // With no locations the dialog is skipped and execution drops to the regenerate
                // and message steps, so any text GetLocationPointForGravityCenter put in message
                // is still shown.
                if (locationsForGravityPoints != null && locationsForGravityPoints.Count > 0)
                {
                    FamilySymbol gravityPointFamilySymbol = null;

                    // The browser is limited to the candidate symbols and shown without the
                    // keep-dimensions and edit-family controls.
                    CategoryBrowserForm objectBrowser = new CategoryBrowserForm(null);
                    objectBrowser.ShowKeepOldDimensionsCheckBox(false);
                    objectBrowser.buttonEditFamilySetVisible(false);
                    objectBrowser.buttonCloseVisible(true);
                    objectBrowser.buttonOkVisible(true);

                    objectBrowser.InitializeForSpecifiedFamilies(_uiApp, pointBasedGenericFamilySymbolIds, null);

                    objectBrowser.Text = Localization.GetString("menuItemInsertGravityPoint");

                    bool familySymbolNotRetrieved;
                    // The while condition, which asks whether to try again, is evaluated only when
                    // the body reaches its end, that is when the picked element isn't a
                    // FamilySymbol. Every break (cancel, no selection, unresolved element,
                    // finished insertion) skips that prompt.
                    do
                    {
                        familySymbolNotRetrieved = false;

                        if (objectBrowser.ShowDialog() != DialogResult.OK || objectBrowser.SelectedElementId == null)
                            break;

                        // Document info is rebuilt on each pass: first the linked documents found
                        // from the link instances in _document, then _document itself with a null
                        // link, so elements from links and from the host can both be matched.
                        List<DocumentInfo> documentInfos = new List<DocumentInfo>();

                        try
                        {
                            List<Element> linkedDocuments = DocumentUtils.GetLinkedDocumentsInstances(_document);
                            documentInfos = DocumentInfo.GetLinkedDocumentsInformation(_document, DocumentUtils.GetLinkedDocumentsFromLinkElements(linkedDocuments, _document));
                        }
                        catch
                        {

                        }

                        if (documentInfos == null)
                            documentInfos = new List<DocumentInfo>();

                        documentInfos.Add(new DocumentInfo(_document, null));

                        Element returnElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, objectBrowser.SelectedElementId);

                        // An id that doesn't resolve in the active document ends the loop with
                        // familySymbolNotRetrieved still false, so regeneration and messages still
                        // run.
                        if (returnElement == null)
                            break;

                        gravityPointFamilySymbol = returnElement as FamilySymbol;

                        if (gravityPointFamilySymbol != null)
                        {
                            foreach (var keyValuePair in locationsForGravityPoints)
                            {
                                if (keyValuePair.Key != null && keyValuePair.Value != null)
                                {
                                    try
                                    {
                                        XYZ point1 = keyValuePair.Value;

                                        // GetLinkedDocumentEPP returns the document infos
                                        // associated with this element. For each one that has a
                                        // link instance, the point is passed through that
                                        // instance's transform before an instance is created in
                                        // the active document; if none are returned, the point is
                                        // used as is.
                                        List<DocumentInfo> docInfos = DocumentInfo.GetLinkedDocumentEPP(documentInfos, keyValuePair.Key);
                                        FamilyInstance newInstance = null;
                                        if (docInfos != null && docInfos.Count > 0)
                                        {
                                            foreach (DocumentInfo documentInfo in docInfos)
                                            {
                                                if (documentInfo != null && documentInfo.LinkDocInst != null)
                                                {
                                                    try
                                                    {
                                                        point1 = documentInfo.LinkDocInst.GetTransform().OfPoint(point1);
                                                        // Failures in this inner try are swallowed and leave
                                                        // newInstance as it was.
                                                        newInstance = MilaTix.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(_uiApp.ActiveUIDocument.Document, point1, gravityPointFamilySymbol, keyValuePair.Key, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        else
                                            newInstance = MilaTix.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(_uiApp.ActiveUIDocument.Document, point1, gravityPointFamilySymbol, keyValuePair.Key, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

                                        // Only created instances are counted; a null result adds
                                        // neither to the count nor to the message.
                                        if (newInstance != null)
                                            processedElementsCount += 1;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions from the lookup or creation are appended to
                                        // message with the element id, name and exception text,
                                        // and the loop moves on to the next element.
                                        message = message + " - " + string.Format(Localization.GetString("messageErrorWhileInsertingGravityCenter"), keyValuePair.Key.Id.IntOrLong().ToString(), keyValuePair.Key.Name, ex.Message) + ";\n";
                                    }
                                }
                            }

                            // Shown once after all elements have been processed, after which the
                            // loop ends.
                            MessageBox.Show(string.Format(Localization.GetString("messageInsertedGravityPoints"), processedElementsCount, elementsCount), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                            break;
                        }

                        // Reached only when the picked element isn't a FamilySymbol; if the user
                        // then cancels the retry prompt, the flag makes the method return without
                        // regenerating.
                        familySymbolNotRetrieved = true;
                    } while (MessageBox.Show(Localization.GetString("messageFamilySymbolWasNotRetrieved"), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK);

                    // Returning here skips regeneration and the collected message.
                    if (familySymbolNotRetrieved)
                        return;
                }
                try
                {
                    // Regenerates and refreshes so new instances appear in the active view; a
                    // failure here doesn't stop the error message below.
                    _uiApp.ActiveUIDocument.Document.Regenerate();
                    _uiApp.ActiveUIDocument.RefreshActiveView();
                }
                catch
                { }

                if (!string.IsNullOrEmpty(message))
                {
                    MessageBox.Show(message, Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Any other failure is shown with its message, titled with the component name.
                MessageBox.Show(ex.Message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Returns false when any element belongs to a document other than the active UI document
        /// or has the category id held in sheetCategoryId, and true otherwise, including for an
        /// empty list. An element with no category throws on el.Category.Id, and the catch turns
        /// that into false.
        /// </summary>
        private static bool SetSortMarkMenuVisible(List<Element> elements, UIApplication uiApp)
        {
            long sheetCategoryId = -2000220;
            foreach (Element el in elements)
            {
                try
                {
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, el.Document))
                    {
                        return false;
                    }
                    if (el.Category.Id.IntOrLong() == sheetCategoryId)
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true only when all selected cells lie in one column and every cell passes the
        /// row check; cells spread over several columns give false. Each row carries a set of names
        /// in its ZALTEZAElementHIDParameters cell and an ElementInfoCS in its ZALTEZAElementHid
        /// cell.
        /// </summary>
        private bool CheckForTypeParameters(UIApplication uiApp)
        {
            if (MilaTix.Utilities.DgvUtils.IsSelectedCellsOnSameColumn(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
            {
                foreach (DataGridViewCell cell in _elementBrowser.bidBrowser.dataGridView.SelectedCells)
                {
                    HashSet<string> typeParameterNames = (HashSet<string>)_elementBrowser.bidBrowser.dataGridView.Rows[cell.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
                    ElementInfoCS elementInfo = (ElementInfoCS)_elementBrowser.bidBrowser.dataGridView.Rows[cell.RowIndex].Cells["ZALTEZAElementHid"].Value;

                    // A row whose element belongs to a document other than the active UI document
                    // fails the whole check.
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, elementInfo.Element.Document))
                    {
                        return false;
                    }
                    // A cell passes only when its column name is missing from the row's name set
                    // or the element info is read-only, the grid column is editable, and the
                    // element's type is either absent or has a writable parameter named after the
                    // column. Every other path reaches the return false below. Example: a column
                    // name in the set for an element that isn't read-only returns false at once.
                    if (!typeParameterNames.Contains(_elementBrowser.bidBrowser.dataGridView.Columns[cell.ColumnIndex].Name) || elementInfo.ReadOnly)
                    {
                        if (!_elementBrowser.bidBrowser.dataGridView.Columns[cell.ColumnIndex].ReadOnly)
                        {
                            var type = ElementInfoUtils.GetObjectTypeAsElement(elementInfo.Element, null);
                            if (type == null)
                                continue;
                            var parameter = ParameterUtilsAc.GetParameter(type, cell.OwningColumn.Name);
                            if (parameter != null && !parameter.IsReadOnly)
                                continue;
                        }
                    }
                    return false;
                }
                return true;
            }
            return false;
        }
        #endregion

    }
}
