/*
 * Links a Revit project view to a grid of elements. Selecting grid rows selects the same elements
 * in Revit, and context-menu commands refresh the view, zoom to the selection, isolate it by
 * hiding everything else in the active view, and unhide what was hidden. InitializeConroller
 * registers the commands and their menu items on the UcBidData's commands controller, and wires
 * the grid's mouse events, the column-select and delete events, and form closing. The hidden
 * elements, their categories and the view the isolate ran in are kept between calls, so a later
 * unhide or closing the form can restore them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.BimTreeCore;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Utilities;
using View = Autodesk.Revit.DB.View;

namespace MilaTix.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>
    /// contoller -> bidData.commandController -> BidData MenuItems registeration and Management
    ///
    /// ElementViewControl 'this' (programic interaction(menuItemRefreshView_Click)) & External Controll -> ElementViewControl.function
    /// </summary>
    public class ElementViewControl
    {
        /// <summary>
        /// Supplies the active view, the UI document and the transactions used by every operation
        /// here.
        /// </summary>
        protected DocumentContainer _docHolder;
        public string ModelessDomainName
        {
            get
            {
                // A UcBidData's own domain name takes precedence over the value set here. The name
                // is passed as uniqueCode to every TaskExecutor call.
                return _bidData != null ? _bidData.ModelessDomainName : _modelessDomainName;
            }
            set
            {
                _modelessDomainName = value;
            }
        }
        protected UcBidData _bidData;
        /// <summary>The grid read in place of _bidData's when there is no UcBidData.</summary>
        private DataGridView _dataGridView;
        /// <summary>
        /// With modal, isolate and unhide start and commit their own outer transaction. Any other
        /// value makes them use only the sub-transaction calls.
        /// </summary>
        public Global.FormDialogType FormDialogType = Global.FormDialogType.modal;
        private string _modelessDomainName = "";
        /// <summary>
        /// When true, unhiding ignores the HiddenElements list. It instead unhides every element of
        /// each recorded category that is hidden in the view the isolate ran in (the active view if
        /// none), including ones hidden before any isolate.
        /// </summary>
        public bool UnhideCategoriesOnly; // if true Unhide hidden Categories
        /// <summary>
        /// When true, a new isolate first unhides what the previous isolate hid, so isolates do not
        /// stack up.
        /// </summary>
        public bool UnhideOnIsolate = true; // Unhide previously isolated element one current isolation

        /// <summary>
        /// Filled by SelectElementsInProject from the grid's selected rows and read by ShowElement
        /// and isolate. It is null until the first selection.
        /// </summary>
        protected List<Element> _selectedElements;
        private List<Element> _hiddenElements;
        /// <summary>
        /// The view of the last isolate. Unhide works in it rather than in the current active view,
        /// and falls back to the active view when no isolate has run.
        /// </summary>
        private View _isolatedView;
        public List<Element> HiddenElements
        {
            get
            {
                // Created on first read, so callers can test Count without a null check.
                if (_hiddenElements == null)
                {
                    _hiddenElements = new List<Element>();
                }
                return _hiddenElements;
            }
        }
        private List<Category> _hiddenCategories;
        public List<Category> HiddenCategories
        {
            get
            {
                if (_hiddenCategories == null)
                {
                    _hiddenCategories = new List<Category>();
                }
                return _hiddenCategories;
            }
        }
        /// <summary>
        /// _isLoaded gates SelectElementsInProject; it is false while the left button is down and
        /// between DisableSelection and EnableSelectionAndSelect. _execute is false only in that
        /// second window, so the mouse handlers then leave _isLoaded alone.
        /// </summary>
        /// <summary>The "dynamic section box" check box of the browser that shows the elements; null when it has none.</summary>
        public System.Windows.Forms.CheckBox CheckBoxDynamicSectionBox;
        public bool _isLoaded = false;
        public bool _execute = true;

        public ElementViewControl(DocumentContainer docHolder)
        {
            _docHolder = docHolder;
        }
        public ElementViewControl(UIApplication uiApp)
        {
            // Builds its own DocumentContainer from the application.
            _docHolder = new DocumentContainer(uiApp, false, true);
        }
        /// <summary>Shows, isolates and selects the elements of the grid's selected rows (a browser's grid that is not a UcBidData's).</summary>
        public ElementViewControl(UIApplication uiApp, DataGridView dataGridView) : this(uiApp)
        {
            _dataGridView = dataGridView;
            // This constructor has no UcBidData, so selection is enabled here. InitializeConroller
            // reads _bidData and is not meant for this case.
            _isLoaded = true;
        }
        public ElementViewControl(UcBidData formBidBrowser, string elementObjectColumnName, DocumentContainer docHolder)
        {
            // InitializeConroller must be called after this constructor to register commands and
            // wire events.
            _bidData = formBidBrowser;
            _docHolder = docHolder;
        }

        public virtual void InitializeConroller()
        {
            // _bidData itself is read without a null check; only the controller is tested. Without
            // a controller, the events are still wired but no menu commands exist.
            if (_bidData.CommandsController != null)
            {
                // Register commands and Init
                _bidData.CommandsController._commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemRefreshView, new CommandManager.Command.ExecuteHandler(menuItemRefreshView_Click), null));
                // Each command's tag is the same constant used below as the matching menu item's
                // name and Tag, so binding by Tag finds the command.
                _bidData.CommandsController._commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemShowElementById, new CommandManager.Command.ExecuteHandler(menuItemShowElementById_Click), null));
                _bidData.CommandsController._commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemIsolateSelectedElementsInActiveView, new CommandManager.Command.ExecuteHandler(menuItemIsolateSelectedElementsInActiveView_Click), null));
                _bidData.CommandsController._commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemUnhideHiddenElements, new CommandManager.Command.ExecuteHandler(menuItemUnhideHiddenElements_Click), null));
                // Create the menu items and register tem
                ToolStripMenuItem itemRefreshView = CommandsController.BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemRefreshView, GlobalConstants.menuItemRefreshView);
                // Items go into the controller's context-menu dictionary under their Name; adding
                // the same name twice would make Dictionary.Add throw.
                _bidData.CommandsController._contextMenuItems.Add(itemRefreshView.Name, itemRefreshView);
                ToolStripMenuItem itemZoomOnView = CommandsController.BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemShowElementById, GlobalConstants.menuItemShowElementById);
                _bidData.CommandsController._contextMenuItems.Add(itemZoomOnView.Name, itemZoomOnView);
                ToolStripMenuItem itemIsolate = CommandsController.BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemIsolateSelectedElementsInActiveView, GlobalConstants.menuItemIsolateSelectedElementsInActiveView);
                _bidData.CommandsController._contextMenuItems.Add(itemIsolate.Name, itemIsolate);
                ToolStripMenuItem itemUnhide = CommandsController.BidDataCommandsController.CreateToolStripMenuItem(GlobalConstants.menuItemUnhideHiddenElements, GlobalConstants.menuItemUnhideHiddenElements);
                _bidData.CommandsController._contextMenuItems.Add(itemUnhide.Name, itemUnhide);
            }


            // Column selection and delete change the grid, so selection syncing is paused before
            // them and resumed, with a fresh select, after them.
            _bidData.BeforeSelectColumns += DisableSelection;
            _bidData.AfterSelectColumns += EnableSelectionAndSelect;
            _bidData.BeforeDelete += DisableSelection;
            _bidData.AfterDelete += EnableSelectionAndSelect;

            // Left button down pauses syncing and left button up re-selects, so the Revit
            // selection is updated once, when the button is released.
            _bidData.dataGridView.MouseUp += dataGridView_MouseUp;
            _bidData.dataGridView.MouseDown += dataGridView_MouseDown;

            try
            {
                // If the control is not on a form, FindForm returns null and the exception is
                // swallowed. Closing the form then does not unhide anything.
                _bidData.FindForm().FormClosing += ElementViewControl_FormClosing;
            }
            catch
            {

            }
            // Selection syncing starts only once all handlers are attached.
            _isLoaded = true;
        }

        #region select ellements

        private void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Skipped while _execute is false, so a click during a column selection or delete does
            // not turn syncing back on early.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && _execute)
            {
                _isLoaded = false;
            }
        }

        private void dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && _execute)
            {
                _isLoaded = true;
                // With refresh true, the active view is also refreshed after selecting.
                SelectElementsInProject(true);
            }
        }
        #endregion

        #region General functionalities

        /// <summary>
        ///  Refresh Active View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemRefreshView_Click(object sender, EventArgs e)
        {
            try
            {
                // Any failure is swallowed, and the menu item then has no visible effect.
                _docHolder.RefreshActiveView();
            }
            catch { }
        }
        /// <summary>
        ///  Show the Element in   _bidData by 
        ///  Zooming on the first selected element
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void menuItemShowElementById_Click(object sender, EventArgs e)
        {
            ShowElement();
        }

        public virtual void ShowElement()
        { 
            try
            {
                // Refreshes _selectedElements from the grid. While syncing is off, the previous
                // list is reused; if no selection was ever made, the loop below throws into the
                // outer catch.
                SelectElementsInProject();

                ElementSet elementSet = new ElementSet();
                foreach (Element el in _selectedElements)
                {
                    try
                    {
                        if (el != null)
                        {
                            // Elements from linked documents are left out; only host-document
                            // elements go to ShowElements.
                            if (!DocumentUtils.IsElementLinked(document: _docHolder.CurrentProjectDocument, e: el))
                            {
                                elementSet.Insert(el);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // The set is passed even when it is empty, for example when every selected element
                // was null or linked.
                ViewUtils.ShowElements(_docHolder.ActiveUiDocument, elementSet);
            }
            catch { }
        }
        /// <summary>
        ///  Isolate the Selected Elements in the  _bidData
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void menuItemIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e)
        {
            // The isolate runs through TaskExecutor, keyed by the domain name, whether the form is
            // modal or modeless.
            TaskExecutor.ExecuteTaskModalOrModless(
           externalAction: () =>
           {
               IsoleteSelectedElementsInDataGrid();
           },
           uniqueCode: ModelessDomainName);
        }

        public void IsoleteSelectedElementsInDataGrid()
        {
            try
            {
                // Updates _selectedElements from the grid before filtering, so the isolate uses
                // the rows currently selected.
                SelectElementsInProject();
                List<Element> elementsToIsolate = new List<Element>();

                foreach (Element el in _selectedElements)
                {
                    if (el != null)
                    {
                        if (!DocumentUtils.IsElementLinked(document: _docHolder.CurrentProjectDocument, e: el))
                        {
                            elementsToIsolate.Add(el);
                        }
                    }
                }
                // Nothing is hidden when no host-document element is selected, and the unhide
                // command is not enabled.
                if (elementsToIsolate != null && elementsToIsolate.Count > 0)
                {
                    InitIsolateElements(elementsToIsolate); // setHiddenElements for Unhidding

                    // Enable UnhideHiddenElements Menu Item
                    if (_bidData != null && _bidData.CommandsController != null)
                    {
                        try
                        {
                            // The unhide command becomes available only after an isolate that had
                            // elements.
                            _bidData.CommandsController.EnableCommand(GlobalConstants.menuItemUnhideHiddenElements, true);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

        }



        /// <summary>
        ///  Isolate all Elements excluding elementsToIsolate
        /// </summary>
        public virtual void InitIsolateElements(List<Element> elementsToIsolate)
        {
            try
            {
                // The isolate works in the active view; when there is none, nothing happens.
                View view = _docHolder.ActiveView;
                if (view != null)
                {
                    IsolateElements(elementsToIsolate, view);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///  Isolate all Elements excluding elementsToIsolate
        /// </summary>
        public virtual void IsolateElements(List<Element> elementsToIsolate, View view)
        {
            // Start Transactions
            if (FormDialogType == Global.FormDialogType.modal)
            {
                _docHolder.StartTransaction(Localization.GetString("menuItemIsolateSelectedElementsInActiveView"));
            }

            // Execute
            try
            {
                // The sub-transaction covers the optional unhide, the hiding and the list updates
                // that follow.
                _docHolder.StartSubTransaction();
                // Unhide
                if (UnhideOnIsolate && HiddenElements.Count > 0)
                {
                    // Restores the previous isolate first. UnhideHiddenElements clears
                    // HiddenElements and HiddenCategories, so this isolate's list starts empty
                    // when that unhide succeeds.
                    UnhideHiddenElements();
                }

                // Recorded before hiding, so a later unhide targets this view even after the user
                // switches views.
                _isolatedView = view;
                // Get filtred elements in View
                FilteredElementCollector collectorInView = new FilteredElementCollector(view.Document, view.Id);
                List<ElementId> ids = elementsToIsolate.ConvertToListOfIds();
                var hiddenElementsInView = collectorInView.WhereElementIsNotElementType().Excluding(ids).ToElements();
                foreach (Element el in hiddenElementsInView)
                {
                    if (!DocumentUtils.IsElementLinked(document: _docHolder.CurrentProjectDocument, e: el))
                    {
                        // Only elements that can be hidden and are still shown are recorded, so
                        // the list holds just what this isolate hides, not elements that were
                        // already hidden.
                        if (el.CanBeHidden(view) && !el.IsHidden(view))
                        {
                            HiddenElements.Add(el);


                            // Get Hidden Elemnt Category
                            if (el.Category != null)
                            {
                                // Categories are deduplicated by Id. For example, three walls and
                                // a door add Walls once and Doors once.
                                if (!HiddenCategories.Any(c => c.Id == el.Category.Id))
                                {
                                    HiddenCategories.Add(el.Category);
                                }
                            }
                        }
                    }
                }
                // Hide Elements
                try
                {
                    // A failure while hiding is swallowed. The list may then hold elements that
                    // are still visible, which the RemoveAll below trims.
                    ViewUtils.HideElements(view, HiddenElements);
                }
                catch
                {

                }


                _docHolder.CommitSubTransaction(false);
                _docHolder.RegenerateWithRefreshActiveView();

                // Remove Isolated elements from the HiddenElements list

                HiddenElements.RemoveAll(x =>
                {
                    // Keeps only elements that are actually hidden in the view, so a later unhide
                    // touches only what this isolate hid.
                    return !x.IsHidden(view);
                });


                // Commit Transactions
                if (FormDialogType == Global.FormDialogType.modal)
                {
                    _docHolder.CommitTransaction(false, false);
                }

            }
            catch
            {
            }
            finally
            {
                // The finally block also commits the sub-transaction and, for modal forms, the
                // outer transaction, so they are closed when an exception was swallowed above.
                _docHolder.CommitSubTransaction(true);
                // Commit Transactions
                if (FormDialogType == Global.FormDialogType.modal)
                {
                    _docHolder.CommitTransaction(true, false);
                }
            }
        }


        private void menuItemUnhideHiddenElements_Click(object sender, EventArgs e)
        {
            UnhideHiddenElementsWithTask();
        }

        public void UnhideHiddenElementsWithTask()
        {
            // Unhide elements
            try
            {
                // Checks only HiddenElements. With UnhideCategoriesOnly set and HiddenElements
                // empty, the recorded categories are not unhidden from here.
                if (HiddenElements.Count > 0)
                {
                    TaskExecutor.ExecuteTaskModalOrModlessWithExternalEvent(
                       externalAction: () =>
                       {
                           UnhideHiddenElements();
                       }, uniqueCode: ModelessDomainName);

                    // Disable UnhideHidddenElements Menu Item
                    if (_bidData != null && _bidData.CommandsController != null)
                    {
                        try
                        {
                            // The command is disabled once the call returns; whether the unhide
                            // succeeded is not checked.
                            _bidData.CommandsController.EnableCommand(GlobalConstants.menuItemUnhideHiddenElements, false);
                        }
                        catch
                        {
                        }

                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs the unhide directly on the calling thread, with no TaskExecutor or menu update.
        /// </summary>
        public void UnhideHiddenElementsWithoutTask()
        {
            UnhideHiddenElements();
        }

        public void UnhideHiddenElements()
        {
            try
            {
                // Proceeds when elements were recorded, or, in category mode, when categories were
                // recorded.
                if (!CollectionUtils.IsNullOrEmptyIList(HiddenElements) || (UnhideCategoriesOnly && !CollectionUtils.IsNullOrEmptyIList(HiddenCategories)))
                {
                    // _isolatedView is null before any isolate; the current active view is used
                    // then.
                    View unhideView = _isolatedView ?? _docHolder.CurrentProjectDocument.ActiveView;
                    List<Element> toUnhide = new List<Element>();
                    // Element mode unhides only recorded elements that are still hidden in that
                    // view.
                    if (!UnhideCategoriesOnly)
                    {
                        foreach (Element el in HiddenElements)
                        {
                            try
                            {
                                if (el != null)
                                {
                                    if (!DocumentUtils.IsElementLinked(document: _docHolder.CurrentProjectDocument, e: el))
                                    {
                                        // Checks against the view the isolate ran in.
                                        if (el.IsHidden(unhideView))
                                        {
                                            toUnhide.Add(el);
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }

                        }
                    }
                    if (UnhideCategoriesOnly && !CollectionUtils.IsNullOrEmptyIList(HiddenCategories))
                    {

                        foreach (Category cat in HiddenCategories)
                        {
                            try
                            {
                                // A failure for one category is swallowed, and only that category
                                // is skipped.
                                List<Element> els = CollectorUtils.GetElementsOfCategory(_docHolder.Doc, cat);
                                if (!CollectionUtils.IsNullOrEmptyIList(els))
                                {
                                    foreach (Element el in els)
                                    {
                                        try
                                        {
                                            if (el != null)
                                            {
                                                if (!DocumentUtils.IsElementLinked(document: _docHolder.CurrentProjectDocument, e: el))
                                                {
                                                    if (el.IsHidden(unhideView))
                                                    {
                                                        toUnhide.Add(el);
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }

                    // The lists are cleared only when something was unhidden; otherwise
                    // HiddenElements and HiddenCategories keep their entries.
                    if (!CollectionUtils.IsNullOrEmptyIList(toUnhide))
                    {
                        // Start Transactions
                        if (FormDialogType == Global.FormDialogType.modal)
                        {
                            _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
                        }

                        // Execute
                        _docHolder.StartSubTransaction();
                        ViewUtils.UnHideElements(unhideView, toUnhide);
                        toUnhide.Clear();
                        // Clearing both lists ends the isolate state. _isolatedView stays set and
                        // is reused by the next unhide.
                        HiddenElements.Clear();
                        HiddenCategories.Clear();
                        _docHolder.CommitSubTransaction(false);
                        _docHolder.RegenerateWithRefreshActiveView();
                        // Commit Transactions
                        if (FormDialogType == Global.FormDialogType.modal)
                        {
                            _docHolder.CommitTransaction(false, false);
                        }

                    }
                }
            }
            catch
            {

            }
            finally
            {
                // Runs on every call, even when nothing was unhidden, so the sub-transaction
                // commit and, for modal forms, the outer commit are always attempted.
                _docHolder.CommitSubTransaction(true);
                // Commit Transactions
                if (FormDialogType == Global.FormDialogType.modal)
                {
                    _docHolder.CommitTransaction(true, false);
                }
            }
        }
        #endregion

        #region Select Element In Project from DataGrid

        /// <summary>
        /// Paired with EnableSelectionAndSelect around column selection and delete on the grid.
        /// </summary>
        public void DisableSelection(object sender, EventArgs e)
        {
            _isLoaded = false;
            _execute = false;
        }

        public void EnableSelectionAndSelect(object sender, EventArgs e)
        {
            try
            {
                _isLoaded = true;
                _execute = true;
                // Re-selects through TaskExecutor after the grid change and refreshes the view.
                TaskExecutor.ExecuteTaskModalOrModless(
                       externalAction: () =>
                       {
                           SelectElementsInProject(true);
                       }, uniqueCode: ModelessDomainName);
            }
            catch
            {

            }
        }
        public void SelectElementsInProject(bool refresh = false)
        {
            try
            {
                // While syncing is off, _selectedElements keeps its previous value.
                if (_isLoaded)
                {
                    // Reads the UcBidData's grid when there is one, otherwise the grid given to
                    // the DataGridView constructor.
                    _selectedElements = BidDataUtils.GetSelectedElements(dataGridView: _bidData?.dataGridView ?? _dataGridView);

                    if (!CollectionUtils.IsNullOrEmpty(_selectedElements))
                    {
                        SelectionUtils.SelectElements(_docHolder.ActiveUiDocument, _selectedElements, true);

                    }
                    else
                    {
                        // An empty list replaces null so callers can iterate. SelectElements is
                        // skipped in this case, so the Revit selection stays as it was.
                        _selectedElements = new List<Element>();
                    }

                    if (refresh && _docHolder != null)
                    {
                        // The view is refreshed only on request; menu actions call this method
                        // without refresh.
                        _docHolder.RefreshActiveView();
                    }
                }
            }
            catch
            {

            }
        }


        private void ElementViewControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Closing while an isolate is active restores the hidden elements; the close
                // itself is never cancelled.
                if (HiddenElements.Count > 0)
                {
                    TaskExecutor.ExecuteTaskModalOrModless(
                      externalAction: () =>
                      {
                          UnhideHiddenElements();
                      }, uniqueCode: ModelessDomainName);

                }
            }
            catch
            {
            }
        }
        #endregion

    }

}
