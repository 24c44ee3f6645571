/*
 * Lets the user replace selected windows, doors or curtain-wall panels with another family type by
 * opening a category browser dialog. A CategoryBrowserController does the replacement through the
 * OK callback. Each click handler hands its task to TaskExecutor. The task collects ids, creates a
 * blank owner form, a controller and a browser form, wires the OK and keep-old-dimensions
 * callbacks, initializes, applies family filters and captions, then shows the dialog modally and
 * disposes both forms. The file also decides when the replace-window and replace-door commands are
 * visible. It resyncs the element browser's selected rows with the Revit selection, restricted to
 * the browser's categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Spire.Pdf;

using typeCS = MilaTix.ElementExtentions.ElementInfoCS;

using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Autodesk.Revit.DB.Mechanical;
using MilaTix.Revit.Extentions.Forms;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.ApplicationServices;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementUtils;
using Autodesk.Revit.DB.ExtensibleStorage;
using MilaTix.Revit.Extentions.Common.Interfaces;
using Ac.Mui;


namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, 
        IModifyElementsController2
    {
        /// <summary>
        /// This parameter and integer value are used together as a family filter on the window
        /// category. When every selected element is a skylight, only families with this parameter
        /// equal to the value are offered. For ordinary windows and curtain walls, those families
        /// are excluded, so the two lists never overlap.
        /// </summary>
        private const BuiltInParameter FamilyFilterParameter = (BuiltInParameter)(-1012843);
        private const int FamilyFilterValue = 4;

        /// <summary>
        /// The click handler does no work itself; the whole replace-window flow runs inside
        /// ReplaceWindowClickTask through TaskExecutor.
        /// </summary>
        private void ReplaceWindowClick(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                ReplaceWindowClickTask(sender, e);
            }, "");
        }

        private void ReplaceWindowClickTask(object sender, EventArgs e)
        {
            // The ids come from the element browser's selection, not from the Revit selection.
            List<long> ids =
                GeneralUtils.GetElementIds(
                    _elementBrowser.GetSelectedElements());

            // Both branches below browse the windows category; only the OK callback and the family
            // filter differ.
            ElementId categoryId =
                ElementIdWrapper.Create((long)BuiltInCategory.OST_Windows);

            // This throwaway form is passed as owner to both the controller and the browser, and
            // is disposed only after the dialog closes.
            System.Windows.Forms.Form setFormOwner = new System.Windows.Forms.Form();

            CategoryBrowserForm categoryBrowser =
                new CategoryBrowserForm(null);

            // Skylight-only selections are replaced with replaceWithSkylightCall and restricted to
            // the filtered families. Any other selection goes to the else branch, which uses
            // replaceWithWindowCall and excludes those same families.
            if (SelectionUtils
                .isAllSelectedSkylights(ids, this._elementBrowser.uiApp))
            {
                CategoryBrowserController catController =
                        new CategoryBrowserController();

                catController.Initialize(this._elementBrowser.uiApp,
                        categoryId,
                        ids, setFormOwner);

                categoryBrowser.buttonOkCallBack(
                            catController.replaceWithSkylightCall);

                categoryBrowser.cbKeepOldDimensionsCallBack(
                    catController.cbKeepOldDimensionsCheckedChanged);

                categoryBrowser.Initialize(this._elementBrowser.uiApp,
                    categoryId, ids, setFormOwner, catController);

                // The filter is applied after Initialize, once the browser has been set up with
                // the category and ids.
                categoryBrowser
                    .IncludeOnlyCategoryFamilyHavingBuiltinParameter(
                         categoryId,
                  FamilyFilterParameter,
                  StorageType.Integer,
                         FamilyFilterValue);
            }
            else
            {
                CategoryBrowserController catController =
                    new CategoryBrowserController();

                catController.Initialize(this._elementBrowser.uiApp,
                        categoryId,
                        ids, setFormOwner);

                categoryBrowser
                    .buttonOkCallBack(
                        catController.replaceWithWindowCall);

                categoryBrowser
                     .cbKeepOldDimensionsCallBack(
                    catController.cbKeepOldDimensionsCheckedChanged);

                categoryBrowser.Initialize(this._elementBrowser.uiApp,
                    categoryId, ids, setFormOwner, catController);

                // The type-name configuration button is shown only for ordinary windows, not in
                // the skylight branch.
                categoryBrowser.buttonTypeNameConfigurationVisible(true);

                categoryBrowser
                    .ExcludeCategoryFamilyHavingBuiltinParameter(
                         categoryId,
                  FamilyFilterParameter,
                  StorageType.Integer,
                         FamilyFilterValue);
            }

            categoryBrowser.SetFormCaption(
                Localization.GetString("menuItemReplaceWindow"));

            // ShowDialog blocks until the user closes the form, and any replacement runs inside
            // the OK callback. Disposing afterwards is therefore safe for the controller's work.
            categoryBrowser.ShowDialog();
            categoryBrowser.Dispose();
            setFormOwner.Dispose();
        }

        /// <summary>
        /// Returns false as soon as any non-null element belongs to a document other than the
        /// active UI document. If the first element is a window, the result is false for a
        /// skylight-and-window mix and true otherwise. The else branch counts windows and requires
        /// every element to have a category.
        /// </summary>
        public bool SetReplaceWindowVisible(
            List<Element> selectedElements,
            Autodesk.Revit.UI.UIApplication uiApp)
        {
            int counter = 0;
            int elementsCount = selectedElements.Count;

            foreach (Element el in selectedElements)
            {
                if (el != null && !DocumentUtils
                    .IsActiveUIDocument(uiApp, el.Document))
                {
                    return false;
                }
            }

            // Only the first element's category decides which branch is taken.
            if (selectedElements.Count > 0
                && selectedElements[0].Category != null
                && selectedElements[0].Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
            {
                List<long> ids =
                    GeneralUtils.GetElementIds(
                        selectedElements);

                // A selection mixing skylights and ordinary windows hides the command, because the
                // dialog handles one kind per run.
                if (SelectionUtils
                        .isAtLeastOneSkylightAndOneWindow(ids, this._uiApp))
                {
                    return false;
                }

                SelectionUtils
                    .isAllSelectedSkylights(ids, this._uiApp);

                return true;
            }
            else
            {
                foreach (Element el in selectedElements)
                {
                    // A single element without a category hides the command.
                    if (el.Category == null)
                    {
                        return false;
                    }

                    if (el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                    {
                        counter += 1;
                    }
                }

                // True only when all elements counted are windows and there is at least one. For
                // example, 3 windows gives counter 3 == count 3, so the result is true; an empty
                // list gives 0, so false.
                if ((counter == elementsCount) && counter != 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Visible only for a non-empty selection in which every element is in the active UI
        /// document, has a category and is a door. For example, 2 doors and 1 wall gives counter 2
        /// versus count 3, so false.
        /// </summary>
        public bool SetReplaceDoorVisible(
            List<Element> selectedElements,
            Autodesk.Revit.UI.UIApplication uiApp)
        {
            int elementsCount = selectedElements.Count;
            int counter = 0;


            foreach (Element el in selectedElements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, el.Document))
                {
                    return false;
                }

                if (el.Category == null)
                {
                    return false;
                }

                if (el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                {
                    counter += 1;
                }
            }

            if ((counter == elementsCount) && counter != 0)
            {
                return true;
            }

            return false;
        }

        private void ReplaceDoorClick(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                ReplaceDoorClickTask(sender, e);
            }, "");
        }

        private void ReplaceDoorClickTask(object sender, EventArgs e)
        {
            // This is a list from the browser; removing items below changes what is sent to the
            // controller.
            List<Element> selectedElements =
                _elementBrowser.GetSelectedElements();

            // Elements with no Location are dropped before ids are taken, so only placed elements
            // reach the door replacement.
            selectedElements.RemoveAll(x => x.Location == null);

            List<long> ids =
                GeneralUtils.GetElementIds(selectedElements);

            ElementId categoryId =
                ElementIdWrapper.Create((long)BuiltInCategory.OST_Doors);

            System.Windows.Forms.Form setFormOwner = new System.Windows.Forms.Form();

            CategoryBrowserForm categoryBrowser =
                new CategoryBrowserForm(null);

            CategoryBrowserController catController =
                new CategoryBrowserController();

            catController.Initialize(this._uiApp,
                    categoryId,
                    ids, setFormOwner);

            categoryBrowser
                .buttonOkCallBack(
                    catController.replaceWithDoorCall);

            categoryBrowser
                 .cbKeepOldDimensionsCallBack(
                    catController.cbKeepOldDimensionsCheckedChanged);

            categoryBrowser.Initialize(this._uiApp,
                categoryId, ids, setFormOwner, catController);

            // Unlike the window flow, doors show the keep-old-dimensions checkbox and apply no
            // family filter.
            categoryBrowser.ShowKeepOldDimensionsCheckBox(true);

            categoryBrowser.buttonTypeNameConfigurationVisible(true);

            categoryBrowser.SetFormCaption(
                Localization.GetString("menuItemReplaceDoor"));

            categoryBrowser.ShowDialog();
            categoryBrowser.Dispose();
            setFormOwner.Dispose();
        }

        private void ReplaceCurtainWallClick(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                ReplaceCurtainWallClickTask(sender, e);
            }, "");
        }

        /// <summary>
        /// Curtain walls are replaced by windows, so the browsed category is windows, and the OK
        /// callback is replaceCurtainWallWithWindowCall.
        /// </summary>
        private void ReplaceCurtainWallClickTask(object sender, EventArgs e)
        {
            List<long> ids =
                GeneralUtils.GetElementIds(
                    _elementBrowser.GetSelectedElements());

            ElementId categoryId =
                ElementIdWrapper.Create((long)BuiltInCategory.OST_Windows);

            System.Windows.Forms.Form setFormOwner = new System.Windows.Forms.Form();

            CategoryBrowserForm categoryBrowser =
                new CategoryBrowserForm(null);

            CategoryBrowserController catController =
                new CategoryBrowserController();

            catController.Initialize(this._uiApp,
                    categoryId,
                    ids, setFormOwner);

            categoryBrowser
                .buttonOkCallBack(
                    catController.replaceCurtainWallWithWindowCall);

            categoryBrowser
                 .cbKeepOldDimensionsCallBack(
                    catController.cbKeepOldDimensionsCheckedChanged);

            categoryBrowser.Initialize(this._uiApp,
                categoryId, ids, setFormOwner, catController);

            // This uses the same exclusion as the ordinary window branch, so the filtered families
            // are not offered here.
            categoryBrowser
                .ExcludeCategoryFamilyHavingBuiltinParameter(
                        categoryId,
                        FamilyFilterParameter,
                        StorageType.Integer,
                        FamilyFilterValue);

            categoryBrowser
                .ShowKeepOldDimensionsCheckBox(true);

            categoryBrowser.buttonTypeNameConfigurationVisible(true);

            categoryBrowser.SetFormCaption(
                 Localization.GetString("menuItemReplaceCurtainWallWithWindow"));

            categoryBrowser.ShowDialog();
            categoryBrowser.Dispose();
            setFormOwner.Dispose();
        }

        /// <summary>
        /// Rebuilds the element browser's selected set from the given elements, or from the Revit
        /// selection limited to the browser's categories when none are given. It then refreshes the
        /// grid for the tree's root node and re-runs the tree after-select handler.
        /// </summary>
        public void FilterSelectedElements(List<Element> es = null)
        {
            TreeNode tn = null;
            // Nodes[0] throws when the tree is empty; the catch leaves tn null so the method
            // returns.
            try
            {
                tn = _elementBrowser.bidBrowser.treeView.Nodes[0];
            }
            catch
            {

            }

            if (tn == null)
            {
                return;
            }

            List<typeCS> eis = _elementBrowser._allElements;
            // The set is cleared before the early return below, so an empty selection leaves no
            // browser rows selected.
            _elementBrowser.selectedElements = new HashSet<typeCS>();

            if (CollectionUtils.IsNullOrEmptyIList(es))
            {
                es = GetSelectedElementsOfBrowserCategories();
            }

            if (CollectionUtils.IsNullOrEmptyIList(es))
            {
                return;
            }

            DataTable dt;
            typeCS ei;
            List<typeCS> eisPomocna;

            foreach (Element e in es)
            {
                // The wrapper is built only to obtain its FullId, which is matched against the
                // browser's existing wrappers.
                ei = new typeCS(e, true);
                eisPomocna = eis
                        .Where(item => item.FullId == ei.FullId)
                        .ToList();

                // Only an element with exactly one match in the browser is selected; zero or
                // duplicate matches are skipped.
                if (eisPomocna.Count == 1)
                {
                    typeCS test_ei = eisPomocna.FirstOrDefault();
                    _elementBrowser.selectedElements.Add(test_ei);
                }
            }

            // The order matters: build the temp table, fill it with rows for the root node, show
            // it, then fire the after-select handler with null arguments.
            dt = _elementBrowser.bidBrowser.GetTmpTable();
            _elementBrowser.bidBrowser.ViewGridRows(dt, tn);
            _elementBrowser.bidBrowser.ShowTmpTable(dt);
            _elementBrowser.bidBrowser_TreeAfterSelect(null, null);
        }

        /// <summary>
        /// Returns the Revit selection with every element whose category id is not a key of the
        /// browser's category dictionary removed.
        /// </summary>
        public List<Element> GetSelectedElementsOfBrowserCategories()
        {
            List<Element> selectedElements =
                SelectionUtils
                .GetSelectionElements(_elementBrowser.uiApp.ActiveUIDocument);

            Dictionary<long, Category> cats =
                _elementBrowser.GetAllElementsCategories();

            bool bo = false;
            bool removed = true;
            // Each pass removes at most one element and breaks out, because removing inside
            // foreach would invalidate the enumerator. Passes repeat until one removes nothing.
            // For example, wall, door, window with categories {doors, windows}: pass 1 removes the
            // wall, pass 2 removes nothing, and the result is door, window.
            while (removed)
            {
                removed = false;
                foreach (Element el in selectedElements)
                {
                    bo = false;
                    foreach (KeyValuePair<long, Category> item in cats)
                    {
                        if (item.Key == el.Category.Id.IntOrLong())
                        {
                            bo = true;
                            break;
                        }
                    }

                    if (!bo)
                    {
                        selectedElements.Remove(el);
                        removed = true;
                        break;
                    }
                }
            }

            return selectedElements;
        }
    }
}
