/*
 * Adds Revit editing commands to the element browser's grid context menu and runs the handlers
 * behind them. InitController takes the browser, its UI application, the active document and the
 * grid menu. It then builds the menu items, hooks the grid menu's Opening event and swaps the
 * handler for the change-value item. The type-parameter command turns the selected elements into
 * their types and then tries three paths in turn: editing the grid cells, changing a material, or
 * running a custom subroutine. The CCS handlers get classification data from
 * FormCCSSpaceFunctionClassification and pass the matches to CreateSharedParametersForCCSS.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Windows.Media;

using Autodesk.Revit.DB;
using System.Text;
using Autodesk.Revit.UI;
using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Interfaces;
using Autodesk.Revit.UI.Events;
using System.Windows.Interop;
using Media = System.Windows.Media;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers {
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2 {
        /// <summary>
        /// Host browser set by InitController. The other members read the grid, the selection and
        /// the application through it, so InitController must run before any menu command or
        /// transaction helper.
        /// </summary>
        public ElementBrowserModify2 _elementBrowser;
        /// <summary>
        /// Captured once in InitController from the browser's uiApp.
        /// </summary>
        UIApplication _uiApp;
        /// <summary>
        /// Document of the UI document that was active at InitController time.
        /// StartTransactionForModeless opens its transactions on this document, not on whatever
        /// document is active later.
        /// </summary>
        Document _document;

        /// <summary>
        /// The menu item fields below are set only when InitalizeMenuCommands or its helpers build
        /// them. Items behind a false flag are never created, and their fields stay null.
        /// </summary>
        protected ToolStripMenuItem menuItemCalculateAreas;
        protected ToolStripMenuItem menuItemCalculateCoordinates;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByEndPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByEndPoint;
        protected ToolStripMenuItem menuItemCalculateElevations;

        protected ToolStripMenuItem menuItemCalculateElevationsSharedTop;
        protected ToolStripMenuItem menuItemCalculateElevationsSharedBottom;
        protected ToolStripMenuItem menuItemCalculateElevationsProjectTop;
        protected ToolStripMenuItem menuItemCalculateElevationsProjectBottom;
        protected ToolStripMenuItem menuItemCalculateElevationsLevelTop;
        protected ToolStripMenuItem menuItemCalculateElevationsLevelBottom;
        /// <summary>
        /// Set by InitalizeCopyHostElementMark, which also returns it.
        /// </summary>
        protected ToolStripMenuItem menuItemCopyHostElementMark;

        protected ToolStripMenuItem menuItemExplodeWall;
        protected ToolStripMenuItem menuItemSetFramingLocationMark;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkStart;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkLocation;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkEnd;
        protected ToolStripMenuItem menuItemShowRoomData;
        protected ToolStripMenuItem menuItemShowRoomDataLessWall;
        protected ToolStripMenuItem menuItemShowRoomsDataByCeilingHeight;
        protected ToolStripMenuItem menuItemSetSwingDirection;
        protected ToolStripMenuItem menuItemReplaceWindow;
        protected ToolStripMenuItem menuItemReplaceDoor;
        protected ToolStripMenuItem menuItemReplaceCurtainWallWithWindow;
        /// <summary>
        /// Created only if initSortMark is true when InitalizeMenuCommands runs; otherwise it stays
        /// null.
        /// </summary>
        public ToolStripMenuItem menuItemSortMark;
        protected ToolStripMenuItem menuItemWriteHandFlipOrientation;
        /// <summary>
        /// Read while the menu is built, so changing it after InitController has no effect on the
        /// menu.
        /// </summary>
        public bool initSortMark = true;
        protected ToolStripMenuItem menuItemSetZone;
        /// <summary>
        /// Shared reference to the browser's grid menu, not a copy. Both InitController and
        /// InitalizeMenuCommands assign it before items are inserted.
        /// </summary>
        protected ContextMenuStrip GridContextMenu;

        protected ToolStripMenuItem menuItemCalculateOrientation;
        protected ToolStripMenuItem menuItemAllowWallJoinsAtEnd, menuItemDisallowWallJoinsAtEnd;
        protected ToolStripMenuItem menuItemAllowWallJoinsAtEndOnlyIntersections;
        protected ToolStripMenuItem menuItemDisallowWallJoinsAtEndOnlyIntersections;
        protected ToolStripMenuItem menuItemDisallowWallJoinsToSelected;
        protected ToolStripMenuItem menuItemWallJoinsConfiguration;
        protected ToolStripMenuItem menuItemWallJoins;
        protected ToolStripMenuItem menuItemReplaceType;
        protected ToolStripMenuItem menuItemChangeType;
        protected ToolStripMenuItem menuItemUniformatClassificationFlat;
        protected ToolStripMenuItem menuItemUniformatClassification;
        protected ToolStripMenuItem menuItemOmniClassClassificationFlat;
        protected ToolStripMenuItem menuItemOmniClassClassification;
        protected ToolStripMenuItem menuItemCCSSpaceFunctionClassification;
        protected ToolStripMenuItem menuItemCunecoCCSSpaceFunctionClassification;
        protected ToolStripMenuItem menuItemCunecoUpdateCCSClassifications;


        /// <summary>
        /// When false, none of the Uniformat, OmniClass or CCS items are built. The three CCS items
        /// are nested inside this check, so they need this flag and createClassificationMenuCuneco
        /// to both be true.
        /// </summary>
        public bool createClassificationMenu = true;
        public bool createClassificationMenuCuneco = true;
        protected ToolStripMenuItem menuItemCopyValueFromSchedule;
        /// <summary>
        /// When false, the two gravity point items are not created and their fields stay null.
        /// </summary>
        bool IncludeInserGravityPointMenu = false;
        protected ToolStripMenuItem menuItemInsertGravityPoints;
        protected ToolStripMenuItem menuItemInsertOneGravityPoint;

        /// <summary>
        /// Only a form shown without ShowDialog counts as modeless; for modal forms StartTransactionForModeless and
        /// CommitModelessTransaction do nothing. Read when a command runs, as the form is not shown yet at InitController.
        /// </summary>
        protected bool isModlessForm => !_elementBrowser.FindForm().Modal;
        /// <summary>
        /// Shared between StartTransactionForModeless and CommitModelessTransaction. It is set only
        /// for a modeless form, and each start replaces the previous instance.
        /// </summary>
        protected Autodesk.Revit.DB.Transaction _transaction;
        /// <summary>
        /// Returns a function which, given a list of elements, the definition name selected by the user to change the value on, and the Revit App, executes a custom subroutine to change the value. This subroutine may apply changes to the "_transaction" (from Modify2CommonCommandsController only). 
        /// If not set, no custom menu will be created. This overrides the option to include this particular function in the menus, but not the function itself: if your controller does NOT create a menu for this custom auto-fill value, but there is a function selected here that applies custom logic based on that definition, the custom subroutine will be called based on that definition even if the menu was not created. This way, controllers can call this in other menus, that call the custom function for value change.
        /// </summary>
        public Func<List<Autodesk.Revit.DB.Element>, string, UIApplication, bool> ChangeValueCustomSubRoutine;
        /// <summary>
        /// Given a list of elements and a definition name to modify, verifies if it is relevant to run this custom subroutine (given the active elements and definition selected).
        /// </summary>
        public Func<List<Autodesk.Revit.DB.Element>, string, bool> ChangeValueCustomSubRoutineCheckAvailability;
        /// <summary>
        /// Order matters here: the fields come first because InitalizeMenuCommands reads
        /// _elementBrowser and GridContextMenu. The Opening handler is attached after the items
        /// exist. The ref parameter is only read.
        /// </summary>
        public virtual void InitController(ref ElementBrowserModify2 elementBrowser) {
            _elementBrowser = elementBrowser;
            _uiApp = _elementBrowser.uiApp;
            _document = _elementBrowser.uiApp.ActiveUIDocument.Document;
            GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;

            InitalizeMenuCommands();

            elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;

            //Iniciate the change value menu item of the parent class
            try {
                // The browser's own handler is removed before this controller's is added, so a
                // click runs only this controller's version. The item is looked up by name; if it
                // is missing, the indexer returns null and the exception is swallowed, leaving the
                // menu unchanged.
                elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"].Click -= elementBrowser.bidBrowser.miChangeValue_Click;
                elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"].Click += menuItemChangeValue_Click;
            } catch { }
        }


        /// <summary>
        /// Virtual hook called as the last step of InitalizeMenuCommands, after every base item is
        /// inserted, so overrides can add or adjust items. The base version does nothing.
        /// </summary>
        public virtual void AfterInitalizeMenuCommands() {


        }

        /// <summary>
        /// Pairs with StartTransactionForModeless. Passing true rolls back instead of committing.
        /// Any exception is swallowed, including the case where _transaction was never started, so
        /// a caller gets no signal that nothing was committed.
        /// </summary>
        public void CommitModelessTransaction(bool rollBack = false) {
            if(isModlessForm) {
                try { 
                if(!rollBack) {
                    _transaction.Commit();
                    return;
                }
                    _transaction.RollBack();
                } catch { }
            }
        }
        /// <summary>
        /// Each call builds a new Transaction on _document and overwrites _transaction. If Start
        /// throws, the error is swallowed and the field still refers to the new, unstarted
        /// transaction.
        /// </summary>
        public void StartTransactionForModeless(string transactionName) {
            if(isModlessForm) {
                try { 
                    _transaction = new Autodesk.Revit.DB.Transaction(_document, transactionName);
                    _transaction.Start();
                } catch { }
            }
        }

        /// <summary>
        /// Edits the selected column through the element types. If no selected element has a type,
        /// it returns at once. Otherwise the first matching branch wins: type-parameter cell
        /// editing, then material change, then the custom subroutine. Every branch reads the first
        /// selected column, so at least one column must be selected.
        /// </summary>
        public void menuItemChangeTypeParameterValue_Click(object sender, EventArgs e) {
            List<Autodesk.Revit.DB.Element> selectedElements = _elementBrowser.GetSelectedElements();

            var selectedTypes = ConvertElementsToElementTypes(selectedElements);
            if(selectedTypes.Count == 0) {
                return;
            }


            // The value dialog opens only if at least one cell is selected. It is seeded with the
            // first selected cell.
            if(Check4ChangeTypeParametersVisible(selectedElements, _elementBrowser.GetSelectedColumns()[0].Name) == true) { 
                if(_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0) { 
                    using(FormGetValue fgv = new FormGetValue(Localization.GetString("menuItemChangeValue"), _elementBrowser.bidBrowser.dataGridView.SelectedCells[0])) {
                    fgv.ShowDialog();
                    if(fgv.DialogResult == System.Windows.Forms.DialogResult.OK) {
                        string sortedColumnName = "";
                        // Holds the sort state taken before the edit, so the same ordering can be
                        // restored after the cells change.
                        List<Tuple<System.Data.DataRow, string>> clonedSortedRows = new List<Tuple<System.Data.DataRow, string>>();

                        //Get the information about the columns sorted in the data grid view
                        BidBrowserModify2.IfColumnSortedBeforeChange(_elementBrowser.bidBrowser.dataGridView, out sortedColumnName, out clonedSortedRows);

                        //Remove the normal cell value changed handle, and add the specific for the Types parameter change
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged -= _elementBrowser.DataGridView_CellValueChanged;
                        // Remove-then-add keeps exactly one handler attached. While the value is
                        // written, cell changes are saved as type parameters, not instance
                        // parameters.
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged += _elementBrowser.DataGridView_CellValueChangedTypeParam;
                        // The same entered value goes into every selected cell. Each write raises
                        // CellValueChanged and reaches the type-parameter handler.
                        foreach(var item in _elementBrowser.bidBrowser.dataGridView.SelectedCells) {
                            ((DataGridViewCell)item).Value = fgv.ReturnValue;
                        }

                        //set the next control to the bid browser, to force the Cell Value Change event
                        _elementBrowser.bidBrowser.buttonExport2Excel.Focus();

                        //Reset the eventhandler for normal cell value changed
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged -= _elementBrowser.DataGridView_CellValueChangedTypeParam;
                        // The normal handler has to come back after the focus move. Otherwise
                        // later edits in the grid would keep going to the type-parameter handler.
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged += _elementBrowser.DataGridView_CellValueChanged;

                        //Apply filters back to the grid view
                        BidBrowserModify2.IfColumnSortedAfterChange(_elementBrowser.bidBrowser.dataGridView, sortedColumnName, clonedSortedRows);

                        // The grid is refreshed only after the sort state has been restored. The
                        // return skips the later branches.
                        _elementBrowser.RefreshDataHEAVY(false, true);
                        return;

                    }
                    }
                }
            }  else if(Check4Material(selectedTypes[0]) == true) {
                // The first type decides whether this is a material column, and the whole type
                // list is passed along. The grid is refreshed only when the returned string is not
                // blank. Refresh errors are swallowed.
                string result = ChangeMaterial(selectedTypes[0], _elementBrowser.GetSelectedColumns()[0], selectedTypes);
                try {
                    if(string.IsNullOrWhiteSpace(result) == false) {
                        _elementBrowser.RefreshDataHEAVY(false, false);
                    }
                } catch { }
            } else if(ChangeValueCustomSubRoutine != null && ChangeValueCustomSubRoutineCheckAvailability != null && ChangeValueCustomSubRoutineCheckAvailability.Invoke(selectedElements, _elementBrowser.GetSelectedColumns()[0].Name) == true) {
                // Runs only when both delegates are set and the availability check accepts the
                // selection and the column name. The bool it returns is ignored, and no refresh
                // follows here.
                ChangeValueCustomSubRoutine.Invoke(selectedElements, _elementBrowser.GetSelectedColumns()[0].Name, _elementBrowser.uiApp);
            }
        }

        /// <summary>
        /// Keeps the input order, drops elements whose type comes back null, and does not remove
        /// duplicates. Example: three doors of one type plus one element with no type give a list
        /// holding that type three times.
        /// </summary>
        private List<Autodesk.Revit.DB.Element> ConvertElementsToElementTypes(List<Autodesk.Revit.DB.Element> selectedElements) {

            List<Autodesk.Revit.DB.Element> result = new List<Autodesk.Revit.DB.Element>();

            foreach(var item in selectedElements) {
                var type = item.GetObjectTypeAsElement();
                if(type != null) {
                    result.Add(type);
                }
            }

            return result;
        }

        /// <summary>
        /// Items are inserted by position. itemIndex starts at 1 and is pre-incremented, so the
        /// first new item goes to index 2, below the menu's first two existing items. Each later
        /// insert lands right after the previous one and pushes the original items down.
        /// </summary>
        public virtual void InitalizeMenuCommands() {

            // Taken again from the browser so a subclass that calls this method directly still
            // targets the live grid menu.
            GridContextMenu = _elementBrowser.bidBrowser.GridContextMenu; 
            int lastItemIndex = GuiControlUtils.GetFirstMenuSeparatorIndex(GridContextMenu.Items);
            int itemIndex = 1;

            menuItemChangeType = new ToolStripMenuItem();
            menuItemChangeType.Name = "menuItemChangeType";
            menuItemChangeType.Size = new System.Drawing.Size(203, 22);
            menuItemChangeType.Text = Localization.GetString("menuItemChangeType");
            menuItemChangeType.Click += menuItemChangeType_Click;
            // Change type goes to index 2, replace type to 3, replace window to 4, and so on, one
            // slot per insert.
            GridContextMenu.Items.Insert(++itemIndex, menuItemChangeType);
            
            menuItemReplaceType = new ToolStripMenuItem();
            menuItemReplaceType.Name = "menuItemReplaceType";
            menuItemReplaceType.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceType.Text = Localization.GetString("menuItemReplaceElement");
            menuItemReplaceType.Click += menuItemReplaceType_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemReplaceType);

            menuItemReplaceWindow = new ToolStripMenuItem();
            menuItemReplaceWindow.Name = "menuItemReplaceWindow";
            menuItemReplaceWindow.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceWindow.Text = Localization.GetString("menuItemReplaceWindow");
            menuItemReplaceWindow.Click += ReplaceWindowClick;
            GridContextMenu.Items.Insert(++itemIndex, menuItemReplaceWindow);

            menuItemReplaceDoor = new ToolStripMenuItem();
            menuItemReplaceDoor.Name = "menuItemReplaceDoor";
            menuItemReplaceDoor.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceDoor.Text = Localization.GetString("menuItemReplaceDoor");
            menuItemReplaceDoor.Click += ReplaceDoorClick;
            GridContextMenu.Items.Insert(++itemIndex, menuItemReplaceDoor);

            menuItemWriteHandFlipOrientation = new ToolStripMenuItem();
            menuItemWriteHandFlipOrientation.Name = "menuItemWriteHandFlipOrientation";
            menuItemWriteHandFlipOrientation.Size = new System.Drawing.Size(203, 22);
            menuItemWriteHandFlipOrientation.Text = Localization.GetString("menuItemWriteHandFlipOrientation");
            menuItemWriteHandFlipOrientation.Click += new System.EventHandler(menuItemWriteHandFlipOrientation_Click);
            GridContextMenu.Items.Insert(++itemIndex, menuItemWriteHandFlipOrientation);
 
            menuItemCalculateOrientation = new ToolStripMenuItem();
            menuItemCalculateOrientation.Name = "menuItemCalculateOrientation";
            menuItemCalculateOrientation.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateOrientation.Text = Localization.GetString("menuItemCalculateOrientation");
            menuItemCalculateOrientation.Click += menuItemCalculateOrientation_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemCalculateOrientation);
    
            menuItemSetSwingDirection = new ToolStripMenuItem();
            menuItemSetSwingDirection.Name = "menuItemSetSwingDirection";
            menuItemSetSwingDirection.Size = new System.Drawing.Size(203, 22);
            menuItemSetSwingDirection.Text = Localization.GetString("menuItemSetSwingDirection");
            menuItemSetSwingDirection.Click += new System.EventHandler(menuItemSetSwingDirection_Click);
            GridContextMenu.Items.Insert(++itemIndex, menuItemSetSwingDirection);

            // The helper inserts at exactly the index it is given. The pre-increment here keeps
            // the next item from landing on the same slot.
            InitalizeCopyHostElementMark(++itemIndex);

            menuItemCalculateAreas = new ToolStripMenuItem();
            menuItemCalculateAreas.Name = "menuItemCalculateAreas";
            menuItemCalculateAreas.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateAreas.Text = Localization.GetString("menuItemCalculateAreas"); 
            menuItemCalculateAreas.Click += menuItemCalculateAreas_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemCalculateAreas);
    
            // This item has no click handler. It is only the parent of the two room-data entries
            // in its drop-down and is inserted after both are added.
            menuItemShowRoomData = new ToolStripMenuItem();
            menuItemShowRoomData.Name = "menuItemShowRoomsData";
            menuItemShowRoomData.Size = new System.Drawing.Size(203, 22);
            menuItemShowRoomData.Text = Localization.GetString("menuItemShowRoomsData");


            menuItemShowRoomDataLessWall = new ToolStripMenuItem();
            menuItemShowRoomDataLessWall.Name = "menuItemShowRoomDataLessWall";
            menuItemShowRoomDataLessWall.Size = new System.Drawing.Size(203, 22);
            menuItemShowRoomDataLessWall.Text = Localization.GetString("menuItemShowRoomDataLessWall");
            menuItemShowRoomDataLessWall.Click += menuItemShowRoomDataLessWall_Click;
            menuItemShowRoomData.DropDownItems.Add(menuItemShowRoomDataLessWall);

            menuItemShowRoomsDataByCeilingHeight = new ToolStripMenuItem();
            menuItemShowRoomsDataByCeilingHeight.Name = "menuItemShowRoomDataLessWall";
            menuItemShowRoomsDataByCeilingHeight.Size = new System.Drawing.Size(203, 22);
            menuItemShowRoomsDataByCeilingHeight.Text = Localization.GetString("menuItemShowRoomsDataByCeilingHeight");
            menuItemShowRoomsDataByCeilingHeight.Click += menuItemShowRoomsDataByCeilingHeight_Click;
            menuItemShowRoomData.DropDownItems.Add(menuItemShowRoomsDataByCeilingHeight);

            GridContextMenu.Items.Insert(++itemIndex, menuItemShowRoomData);

            menuItemSetZone = new ToolStripMenuItem();
            menuItemSetZone.Name = "menuItemSetZone";
            menuItemSetZone.Size = new System.Drawing.Size(203, 22);
            menuItemSetZone.Text = Localization.GetString("menuItemSetZone");
            // Clicking this item runs the browser's own zone handler, not one in this controller.
            menuItemSetZone.Click += _elementBrowser.menuItemSetZone_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemSetZone);

            // Receives one slot, like the copy-host-mark helper.
            InitalizeSetFramingLocationMarkMenuItem(++itemIndex);

            // If skipped, itemIndex does not advance, so the items that follow shift up rather
            // than leaving a gap.
            if(IncludeInserGravityPointMenu) { 
            menuItemInsertGravityPoints = new ToolStripMenuItem();
            menuItemInsertGravityPoints.Name = "menuItemInsertGravityPoints";
            menuItemInsertGravityPoints.Size = new System.Drawing.Size(203, 22);
            menuItemInsertGravityPoints.Text = Localization.GetString("menuItemInsertGravityPoints");
            menuItemInsertGravityPoints.Click += menuItemInsertGravityPoint_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemInsertGravityPoints);

            menuItemInsertOneGravityPoint = new ToolStripMenuItem();
            menuItemInsertOneGravityPoint.Name = "menuItemInsertOneGravityPoint";
            menuItemInsertOneGravityPoint.Size = new System.Drawing.Size(203, 22);
            menuItemInsertOneGravityPoint.Text = Localization.GetString("menuItemInsertOneGravityPoint");
                menuItemInsertOneGravityPoint.Click += menuItemInsertOneGravityPoint_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemInsertOneGravityPoint);
            }

            // Uniformat and OmniClass each get a flat and a regular entry, built in that order.
            if(createClassificationMenu) {
            //Flattened Uniformat classification
            menuItemUniformatClassificationFlat = new ToolStripMenuItem();
            menuItemUniformatClassificationFlat.Name = "menuItemUniformatClassificationFlat";
            menuItemUniformatClassificationFlat.Size = new System.Drawing.Size(203, 22);
            menuItemUniformatClassificationFlat.Text = Localization.GetString("menuItemUniformatClassificationFlat");
                menuItemUniformatClassificationFlat.Click += menuItemUniformatClassificationFlat_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemUniformatClassificationFlat);

            //Regular Uniformat Classification
            menuItemUniformatClassification = new ToolStripMenuItem();
            menuItemUniformatClassification.Name = "menuItemUniformatClassification";
            menuItemUniformatClassification.Size = new System.Drawing.Size(203, 22);
            menuItemUniformatClassification.Text = Localization.GetString("menuItemUniformatClassification");
                menuItemUniformatClassification.Click += menuItemUniformatClassification_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemUniformatClassification);


            //Flattened OmniClass classification
            menuItemOmniClassClassificationFlat = new ToolStripMenuItem();
            menuItemOmniClassClassificationFlat.Name = "menuItemOmniClassClassificationFlat";
            menuItemOmniClassClassificationFlat.Size = new System.Drawing.Size(203, 22);
            menuItemOmniClassClassificationFlat.Text = Localization.GetString("menuItemOmniClassClassificationFlat");
            menuItemOmniClassClassificationFlat.Click += menuItemOmniClassClassificationFlat_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemOmniClassClassificationFlat);

            //Regular OmniClass Classification
            menuItemOmniClassClassification = new ToolStripMenuItem();
            menuItemOmniClassClassification.Name = "menuItemOmniClassClassification";
            menuItemOmniClassClassification.Size = new System.Drawing.Size(203, 22);
            menuItemOmniClassClassification.Text = Localization.GetString("menuItemOmniClassClassification");
            menuItemOmniClassClassification.Click += menuItemOmniClassClassification_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemOmniClassClassification);

            //CCSS Space Function Classification
            if(createClassificationMenuCuneco) {
                menuItemCCSSpaceFunctionClassification = new ToolStripMenuItem();
                menuItemCCSSpaceFunctionClassification.Name = "menuItemCCSSpaceFunctionClassification";
                menuItemCCSSpaceFunctionClassification.Size = new System.Drawing.Size(203, 22);
                menuItemCCSSpaceFunctionClassification.Text = Localization.GetString("menuItemCCSSpaceFunctionClassification");

                menuItemCCSSpaceFunctionClassification.Click += menuItemCCSSpaceFunctionClassification_Click;
                GridContextMenu.Items.Insert(++itemIndex, menuItemCCSSpaceFunctionClassification);


                //Cuneco CCSS Space Function Classification
                menuItemCunecoCCSSpaceFunctionClassification = new ToolStripMenuItem();
                menuItemCunecoCCSSpaceFunctionClassification.Name = "menuItemCunecoCCSSpaceFunctionClassification";
                menuItemCunecoCCSSpaceFunctionClassification.Size = new System.Drawing.Size(203, 22);
                menuItemCunecoCCSSpaceFunctionClassification.Text = Localization.GetString("menuItemCunecoCCSSpaceFunctionClassification");

                menuItemCunecoCCSSpaceFunctionClassification.Click += menuItemCunecoCCSSpaceFunctionClassification_Click;
                GridContextMenu.Items.Insert(++itemIndex, menuItemCunecoCCSSpaceFunctionClassification);


                //Cuneco update of CCS classifications
                menuItemCunecoUpdateCCSClassifications = new ToolStripMenuItem();
                menuItemCunecoUpdateCCSClassifications.Name = "menuItemCunecoUpdateCCSClassifications";
                menuItemCunecoUpdateCCSClassifications.Size = new System.Drawing.Size(203, 22);
                menuItemCunecoUpdateCCSClassifications.Text = Localization.GetString("menuItemCunecoUpdateCCSClassifications");

                menuItemCunecoUpdateCCSClassifications.Click += menuItemCunecoUpdateCCSClassifications_Click;
                GridContextMenu.Items.Insert(++itemIndex, menuItemCunecoUpdateCCSClassifications);
            }
            }
            // Built on every path, after any classification items.
            menuItemReplaceCurtainWallWithWindow = new ToolStripMenuItem();
            menuItemReplaceCurtainWallWithWindow.Name = "menuItemReplaceCurtainWallWithWindow";
            menuItemReplaceCurtainWallWithWindow.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceCurtainWallWithWindow.Text = Localization.GetString("menuItemReplaceCurtainWallWithWindow");
            menuItemReplaceCurtainWallWithWindow.Click += ReplaceCurtainWallClick;
            GridContextMenu.Items.Insert(++itemIndex, menuItemReplaceCurtainWallWithWindow);

            // Divides the items above from the sort-mark, elevation and coordinate commands below
            // it.
            ToolStripSeparator ToolStripSeparator1 = new ToolStripSeparator();
            ToolStripSeparator1.Size = new System.Drawing.Size(203, 6);
            ToolStripSeparator1.Name = "menuItemSeparator";
            GridContextMenu.Items.Insert(++itemIndex, ToolStripSeparator1);


            // Checked here at build time; the item sits just below the separator.
            if(initSortMark) { 
            menuItemSortMark = new ToolStripMenuItem();
            menuItemSortMark.Name = "menuItemSortMark";
            menuItemSortMark.Size = new System.Drawing.Size(203, 22);
                menuItemSortMark.Text = Localization.GetString("FormSortMark_TabPageSortMark");

            menuItemSortMark.Click += menuItemSortMark_Click;
            GridContextMenu.Items.Insert(++itemIndex, menuItemSortMark);
            }


            // Each helper gets one top-level slot, in this order: elevations, then coordinates.
            InitalizeCalculateElevationsMenuItem(++itemIndex);
            InitalizeCalculateCoordinatesMenuItem(++itemIndex);

            // Placed relative to menuItemCalculateCoordinates, so it must run after
            // InitalizeCalculateCoordinatesMenuItem has set that field. The next call is placed
            // relative to the browser's copy-value item.
            AddCopyValueItemAfterItem(menuItemCalculateCoordinates);
            AddCalculateValueItemAfterItem(_elementBrowser.menuItemCopyValue);

            AfterInitalizeMenuCommands();
        }

        /// <summary>
        /// Unlike the inline items, this one does not advance any index. The caller chooses the
        /// slot, and the item is returned for further setup.
        /// </summary>
        protected ToolStripMenuItem InitalizeCopyHostElementMark(int itemIndex) {
            menuItemCopyHostElementMark = new ToolStripMenuItem();
            menuItemCopyHostElementMark.Name = "menuItemCopyHostElementMark";
            menuItemCopyHostElementMark.Size = new System.Drawing.Size(203, 22);
            menuItemCopyHostElementMark.Text = Localization.GetString("menuItemCopyHostElementMark");
            menuItemCopyHostElementMark.Click += menuItemCopyHostElementMark_Click;
            GridContextMenu.Items.Insert(itemIndex, menuItemCopyHostElementMark);
            return menuItemCopyHostElementMark;
        }

        /// <summary>
        /// Loads CCS classification data through the form without showing it. It then pairs each
        /// selected spatial element with the table row for its space class code and writes shared
        /// parameters for every pair. Elements without a usable code or without a matching row are
        /// skipped.
        /// </summary>
        private void menuItemCunecoUpdateCCSClassifications_Click(object sender, EventArgs e) {
            var selectedElements = _elementBrowser.GetSelectedElements();

            if(selectedElements != null) {

                using(FormCCSSpaceFunctionClassification formClasificationCCSS = new FormCCSSpaceFunctionClassification(_uiApp, _elementBrowser.BidLibraryLocation, UniformatClasificationReader.GlobalParameters.File_CCSSpaceFunctionClassification)) {
                formClasificationCCSS.InitBidBrowser = false;
                // If the retrieval fills no entries, the condition below fails and nothing is
                // written.
                formClasificationCCSS.RetrieveDataFromWeb();

                if(formClasificationCCSS.UniformatEntries != null && formClasificationCCSS.UniformatEntries.Count > 0) {

                    DataTable dt = formClasificationCCSS.FormDataTableFromEntries(formClasificationCCSS.UniformatEntries);

                    //searches the data table for the elements' space class code and pairs each element with its data row

                    List<MilaTix.Revit.Extentions.UniformatClasificationReader.ElementDataRow> tuples = new List<MilaTix.Revit.Extentions.UniformatClasificationReader.ElementDataRow>();
                    foreach(var element in selectedElements) {
                        // Only SpatialElement instances are matched; any other selected element is
                        // ignored.
                        if(element != null && element is Autodesk.Revit.DB.SpatialElement) {
                            Autodesk.Revit.DB.Parameter param = element.GetParameter(UniformatClasificationReader.GlobalParameters.column_CCSSpaceClassCode);
                            // The code must be a string parameter with a value that is not blank
                            // after trimming. The is-test also rejects a null parameter.
                            if(param is Autodesk.Revit.DB.Parameter && param.StorageType == StorageType.String && param.HasValue && !string.IsNullOrEmpty(param.AsString().Trim())) {
                                // Single quotes are doubled to keep the DataTable.Select filter
                                // valid. Example: the code A'B becomes the filter [column] =
                                // 'A''B'.
                                string queryString = string.Format("[{0}] = '{1}'", UniformatClasificationReader.GlobalParameters.column_CCSSpaceClassCode, param.AsString().Trim().Replace("'", "''"));
                                DataRow[] rows = dt.Select(queryString);

                                // If several rows share a code, only the first is used.
                                if(rows != null && rows.Count() > 0) {
                                        tuples.Add(new UniformatClasificationReader.ElementDataRow(element, rows[0]));
                                    }
                            }
                        }
                    }

                    // Shared parameters are created only when at least one element found its row.
                    if(tuples != null && tuples.Count > 0) {
                        CreateSharedParametersForCCSS(tuples);
                    }
                }
                }
            }
        }

        /// <summary>
        /// The Cuneco entry sets FromWeb to true; the plain CCS entry below sets it to false.
        /// Otherwise both use the same form and file.
        /// </summary>
        private void menuItemCunecoCCSSpaceFunctionClassification_Click(object sender, EventArgs e) {
            InvokeCCSSpaceFunctionClassification(true);
        }

        private void menuItemCCSSpaceFunctionClassification_Click(object sender, EventArgs e) {
            InvokeCCSSpaceFunctionClassification(false);
        }

        /// <summary>
        /// Shows the form modally and writes shared parameters from its selected row only on OK. If
        /// the dialog is cancelled or no row is chosen, nothing is changed.
        /// </summary>
        private void InvokeCCSSpaceFunctionClassification(bool fromWeb) {
            using(FormCCSSpaceFunctionClassification formClasificationCCSS = new FormCCSSpaceFunctionClassification(_uiApp, _elementBrowser.BidLibraryLocation, UniformatClasificationReader.GlobalParameters.File_CCSSpaceFunctionClassification)) {
            formClasificationCCSS.FromWeb = fromWeb;

            if(formClasificationCCSS.ShowDialog() == DialogResult.OK) {
                if(formClasificationCCSS.selectedRow != null) {
                    CreateSharedParametersForCCSS(formClasificationCCSS.selectedRow);
                }
            }
            }
        }
    }
}
