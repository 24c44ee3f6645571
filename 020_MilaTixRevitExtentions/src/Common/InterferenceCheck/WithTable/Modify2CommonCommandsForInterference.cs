/*
 * Adds interference-check commands to the element browser's grid and tree context menus and
 * carries out the re-checks they request. A refresh collects the Revit elements behind the tree,
 * either all of them or those of the selected node whose UNIQUE_ID appears as an ElementID in
 * ElementRelations. It drops any element whose Id can no longer be read and corrects the
 * element-to-space map by bounding-box search. It then runs InterferenceCheckUtilities on the
 * remaining elements. The intersection dictionary and the ElementRelations and AdditionalInfo
 * tables are written back onto bidBrowser, replaced outright for a full refresh or merged in for
 * one node, and the tree is rebuilt with RegenerateTreeInterferenceWithTable.
 */
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    /// <summary>
    /// Extends the base grid commands with a tree menu. InitalizeMenuCommands reads
    /// this._elementBrowser.bidBrowser, so the browser must already be set when it runs. Otherwise
    /// the exception is swallowed and the tree gets no menu.
    /// </summary>
    public class Modify2CommonCommandsForInterference : Modify2CommonCommandsCntroller
    {
        private ToolStripMenuItem menuItemRefreshElementInterference;
        private ToolStripMenuItem menuItemRefreshAllInterference;

        private ToolStripMenuItem menuItemRefreshElementInterferenceInTree;
        private ToolStripMenuItem menuItemRefreshAllInterferenceInTree;

        private ToolStripMenuItem menuItemShowElementById;
        private ToolStripMenuItem menuItemIsolateSelectedElementsInActiveView;
        private ToolStripMenuItem menuItemUnhideHiddenElements;

        private ToolStripMenuItem menuItemReverseOrdering;
        /// <summary>
        /// Records which tree view controller was last installed by Reverse Ordering. It starts
        /// false, and each click flips it, so it is true after an odd number of clicks, when the
        /// reverse-space controller is in use.
        /// </summary>
        public bool reversedSorting = false;

        public Modify2CommonCommandsForInterference() : base()
        {
        }

        public override void InitalizeMenuCommands()
        {
            base.InitalizeMenuCommands(); //initalizes menu strip before adding the menu commands.

            try
            {
                // The calculate item belongs to the base grid menu and is found by name. If no
                // item has that name, nothing is hooked.
                ToolStripMenuItem miCalculateValue = GuiControlUtils.GetToolStripMenuItemByName(this.GridContextMenu.Items, "miCalculateValue");

                if (miCalculateValue != null)
                {
                    miCalculateValue.Click += new EventHandler(menuItemCalculateValue_Click);
                }

                // This inner try covers only the tree menu. An exception here, for example from a
                // null _elementBrowser or bidBrowser, is swallowed. If it happens before the
                // assignment to TreeView.ContextMenuStrip, the tree keeps no menu from this
                // method, while the grid hook above stays in place.
                try
                {

                    // create contextmenuStrip

                    ContextMenuStrip bidBrowserContextMenu = new ContextMenuStrip();

                    /* reversing ordering */
                    this.menuItemReverseOrdering = new ToolStripMenuItem();
                    this.menuItemReverseOrdering.Name = "menuItemReverseOrdering";
                    this.menuItemReverseOrdering.Size = new System.Drawing.Size(203, 22);
                    this.menuItemReverseOrdering.Text = Ac.Mui.Localization.GetString("menuItemReverseOrdering");

                    this.menuItemReverseOrdering.Click += new System.EventHandler(this.menuItemReverseOrdering_Click);
                    bidBrowserContextMenu.Items.Add(this.menuItemReverseOrdering);

                    bidBrowserContextMenu.Items.Add(new ToolStripSeparator());

                    /* Refresh Element Interference */
                    this.menuItemRefreshElementInterferenceInTree = new ToolStripMenuItem();
                    this.menuItemRefreshElementInterferenceInTree.Name = "menuItemRefreshElementInterferenceInTree";
                    this.menuItemRefreshElementInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    // The two tree refresh items use localization keys without the InTree suffix,
                    // so their texts come from the same keys as the plain refresh names.
                    this.menuItemRefreshElementInterferenceInTree.Text = Ac.Mui.Localization.GetString("menuItemRefreshElementInterference");

                    this.menuItemRefreshElementInterferenceInTree.Click += new System.EventHandler(this.menuItemRefreshElementInterferenceInTree_Click);
                    bidBrowserContextMenu.Items.Add(this.menuItemRefreshElementInterferenceInTree);

                    // menu item Refresh all interference data

                    this.menuItemRefreshAllInterferenceInTree = new ToolStripMenuItem();
                    this.menuItemRefreshAllInterferenceInTree.Name = "menuItemRefreshAllInterferenceInTree";
                    this.menuItemRefreshAllInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    this.menuItemRefreshAllInterferenceInTree.Text = Ac.Mui.Localization.GetString("menuItemRefreshAllInterference");

                    this.menuItemRefreshAllInterferenceInTree.Click += new System.EventHandler(this.menuItemRefreshAllInterferenceInTree_Click);
                    bidBrowserContextMenu.Items.Add(this.menuItemRefreshAllInterferenceInTree);

                    bidBrowserContextMenu.Items.Add(new ToolStripSeparator());

                    // Show element by ID

                    this.menuItemShowElementById = new ToolStripMenuItem();
                    this.menuItemShowElementById.Name = "menuItemShowElementById";
                    // Only the three view commands get a Tag, set equal to their Name. The
                    // ordering and refresh items leave Tag unset.
                    this.menuItemShowElementById.Tag = "menuItemShowElementById";
                    this.menuItemShowElementById.Size = new System.Drawing.Size(203, 22);
                    this.menuItemShowElementById.Text = Ac.Mui.Localization.GetString("menuItemShowElementById");


                    this.menuItemShowElementById.Click += new EventHandler(menuItemShowElementById_Click);
                    bidBrowserContextMenu.Items.Add(this.menuItemShowElementById);

                    // menu item isolate elements in active view

                    this.menuItemIsolateSelectedElementsInActiveView = new ToolStripMenuItem();
                    this.menuItemIsolateSelectedElementsInActiveView.Name = "menuItemIsolateSelectedElementsInActiveView";
                    this.menuItemIsolateSelectedElementsInActiveView.Tag = "menuItemIsolateSelectedElementsInActiveView";
                    this.menuItemIsolateSelectedElementsInActiveView.Size = new System.Drawing.Size(203, 22);
                    this.menuItemIsolateSelectedElementsInActiveView.Text = Ac.Mui.Localization.GetString("menuItemIsolateSelectedElementsInActiveView");


                    this.menuItemIsolateSelectedElementsInActiveView.Click += new EventHandler(menuItemIsolateSelectedElementsInActiveView_Click);
                    bidBrowserContextMenu.Items.Add(this.menuItemIsolateSelectedElementsInActiveView);

                    // menu item unHide hidden elements

                    this.menuItemUnhideHiddenElements = new ToolStripMenuItem();
                    this.menuItemUnhideHiddenElements.Name = "menuItemUnhideHiddenElements";
                    this.menuItemUnhideHiddenElements.Tag = "menuItemUnhideHiddenElements";
                    this.menuItemUnhideHiddenElements.Size = new System.Drawing.Size(203, 22);
                    this.menuItemUnhideHiddenElements.Text = Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements");


                    this.menuItemUnhideHiddenElements.Click += new EventHandler(menuItemUnhideHiddenElements_Click);
                    bidBrowserContextMenu.Items.Add(this.menuItemUnhideHiddenElements);


                    // Replaces whatever menu the tree had. The Enabled state of the refresh items
                    // is decided afresh by ContextMenuStrip_Opening each time the menu opens.
                    this._elementBrowser.bidBrowser.TreeView.ContextMenuStrip = bidBrowserContextMenu;

                    this._elementBrowser.bidBrowser.TreeView.ContextMenuStrip.Opening += ContextMenuStrip_Opening;

                }
                catch
                { }
            }
            catch
            { }
        }

        /// <summary>
        /// Each click builds a new controller and links it both ways with bidBrowser
        /// (controller.bidBrowser and bidBrowser.treeViewController) before UpdateTree, so the
        /// rebuild runs through the new ordering. For example, the first click sets the flag to
        /// true and installs the reverse-space controller, and the second click restores the plain
        /// one.
        /// </summary>
        private void menuItemReverseOrdering_Click(object sender, EventArgs e)
        {
            this.reversedSorting = !reversedSorting;

            if (reversedSorting)
            {
                SprinklerSystemIntersectTreeView_ReverseSpace_Controller treeViewController
                      = new SprinklerSystemIntersectTreeView_ReverseSpace_Controller();
                treeViewController.bidBrowser = this._elementBrowser.bidBrowser;
                this._elementBrowser.bidBrowser.treeViewController = treeViewController;
                this._elementBrowser.bidBrowser.UpdateTree();
            }
            else
            {
                SprinklerSystemIntersectTreeViewController treeViewController
                    = new SprinklerSystemIntersectTreeViewController();
                treeViewController.bidBrowser = this._elementBrowser.bidBrowser;
                this._elementBrowser.bidBrowser.treeViewController = treeViewController;
                this._elementBrowser.bidBrowser.UpdateTree();
            }
        }

        private void menuItemCalculateValue_Click(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the tree from the data already held, with RegenerateTree(false). No
                // interference check is run, and any failure is ignored.
                this._elementBrowser.RegenerateTree(false);
            }
            catch
            { }

        }

        /// <summary>
        /// The three view commands below act through _elementBrowser._bem. While it is null, a
        /// click does nothing.
        /// </summary>
        private void menuItemShowElementById_Click(object sender, EventArgs e)
        {
            if (this._elementBrowser._bem != null)
            {
                this._elementBrowser._bem.ShowElement();
            }
        }

        private void menuItemIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e)
        {
            if (this._elementBrowser._bem != null)
            {
                this._elementBrowser._bem.IsoleteSelectedElementsInDataGrid();
            }
        }

        private void menuItemUnhideHiddenElements_Click(object sender, EventArgs e)
        {
            if (this._elementBrowser._bem != null)
            {
                this._elementBrowser._bem.UnhideHiddenElements();
            }
        }


        /// <summary>
        /// Runs each time the tree menu opens. Refresh All always ends enabled. Refresh Element
        /// ends enabled only when a node is selected, that node is a key of _treeRows with at least
        /// one row, and at least one of those rows has a UNIQUE_ID that CheckIfElementIsMainElement
        /// finds in ElementRelations.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (this.menuItemRefreshElementInterferenceInTree != null && this.menuItemRefreshAllInterferenceInTree != null)
            {
                // Both items are re-enabled first, so a state left by the previous opening never
                // carries over. With no selected node only Refresh Element is disabled, and
                // Refresh All stays usable.
                this.menuItemRefreshElementInterferenceInTree.Enabled = true;
                this.menuItemRefreshAllInterferenceInTree.Enabled = true;

                if (this._elementBrowser.bidBrowser.TreeView.SelectedNode == null)
                {
                    this.menuItemRefreshElementInterferenceInTree.Enabled = false;
                    return;
                }

                bool checkNodeIsMainElement = true;
                if (this._elementBrowser.bidBrowser.TreeView.SelectedNode.Parent == null)
                {
                    checkNodeIsMainElement = false;
                }


                if (this._elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes == null
                    || (this._elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes != null && this._elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes.Count == 0))
                {
                    checkNodeIsMainElement = false;
                }

                if (!this._elementBrowser.bidBrowser._treeRows.ContainsKey(this._elementBrowser.bidBrowser.TreeView.SelectedNode))
                {
                    checkNodeIsMainElement = false;
                }


                // For a node present in _treeRows, the flag is recomputed here from its rows
                // alone, which overrides the parent and child checks above. For example, a leaf
                // whose single row has a UNIQUE_ID listed as an ElementID ends enabled.
                if (this._elementBrowser.bidBrowser.TreeView.SelectedNode != null
                    && this._elementBrowser.bidBrowser._treeRows.ContainsKey(this._elementBrowser.bidBrowser.TreeView.SelectedNode))
                {
                    List<DataRow> nodeRows = this._elementBrowser.bidBrowser._treeRows[this._elementBrowser.bidBrowser.TreeView.SelectedNode];

                    if (nodeRows != null && nodeRows.Count > 0)
                    {
                        checkNodeIsMainElement = false;

                        foreach (DataRow dataRow in nodeRows)
                        {
                            try
                            {
                                // A missing UNIQUE_ID column throws and a non-string value gives
                                // null. Either way that row is skipped and the next row is tried.
                                string uId = dataRow["UNIQUE_ID"] as string;

                                if (!string.IsNullOrEmpty(uId) && CheckIfElementIsMainElement(this._elementBrowser.bidBrowser.ElementRelations, uId))
                                {
                                    checkNodeIsMainElement = true;
                                    break;
                                }
                            }
                            catch
                            { }
                        }
                    }
                    else
                    {
                        checkNodeIsMainElement = false;
                    }
                }

                this.menuItemRefreshElementInterferenceInTree.Enabled = (checkNodeIsMainElement) ? true : false;
            }
        }

        private void menuItemRefreshAllInterferenceInTree_Click(object sender, EventArgs e)
        {
            RefreshAllInterferenceData();
        }

        private void menuItemRefreshElementInterferenceInTree_Click(object sender, EventArgs e)
        {
            RefreshSelectedElementsInterferenceCheckData();
        }

        private void menuItemRefreshAllInterference_Click(object sender, EventArgs e)
        {
            RefreshAllInterferenceData();
        }

        /// <summary>
        /// Re-runs the check for every element the browser knows and replaces the browser's results
        /// with the new ones. When ElementsDictionary is null or empty nothing happens, not even a
        /// tree rebuild, even if mainInterferenceCheckElements has entries. Exceptions are shown in
        /// a message box, and steps already applied stay applied.
        /// </summary>
        public void RefreshAllInterferenceData()
        {
            try
            {
                if (this._elementBrowser.bidBrowser.ElementsDictionary != null
                    && this._elementBrowser.bidBrowser.ElementsDictionary.Count > 0)
                {
                    List<Element> initalSelectedElements = new List<Element>(this._elementBrowser.bidBrowser.ElementsDictionary.Count);
                    foreach (var item in this._elementBrowser.bidBrowser.ElementsDictionary)
                    {
                        if (item.Key != null)
                        {
                            bool isValid = true;
                            try
                            {
                                // Reading Id serves as a validity probe. An element whose Id read
                                // throws, such as one deleted from the document, is left out
                                // instead of being passed to the check.
                                _ = item.Key.Id;
                            }
                            catch
                            {
                                isValid = false;
                            }

                            if (isValid)
                            {
                                initalSelectedElements.Add(item.Key);
                            }
                        }
                    }

                    // Main elements are appended only when they are not already keys of
                    // ElementsDictionary, so an element that is in both is passed once. A null
                    // value makes ContainsKey throw, and the catch skips it.
                    if (this._elementBrowser.bidBrowser.mainInterferenceCheckElements != null
                        && this._elementBrowser.bidBrowser.mainInterferenceCheckElements.Count > 0)
                    {
                        foreach (var item in this._elementBrowser.bidBrowser.mainInterferenceCheckElements)
                        {
                            bool isValid = true;
                            try
                            {
                                if (this._elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(item.Value))
                                {
                                    isValid = false;
                                }

                                _ = item.Value.Id;
                            }
                            catch
                            {
                                isValid = false;
                            }

                            if (isValid)
                            {
                                initalSelectedElements.Add(item.Value);
                            }
                        }
                    }

                    // The list is never null at this point. The else branch below is reached when
                    // every candidate failed the Id probe.
                    if (initalSelectedElements != null && initalSelectedElements.Count > 0)
                    {
                        // The space map is corrected by bounding-box search before the check is
                        // run. UpdateSpaceDependenceOfElemenets changes this dictionary object in
                        // place, and the same object is handed to InterferenceCheckUtilities.
                        Dictionary<long, long> elementSpaceDictionary = this._elementBrowser.bidBrowser.elementSpaceDictionary;
                        UpdateSpaceDependenceOfElemenets(ref elementSpaceDictionary, this._elementBrowser.uiApp);

                        InterferenceCheckUtilities interferenceCheckUtilities = new InterferenceCheckUtilities(this._elementBrowser.uiApp);

                        interferenceCheckUtilities.SetSelectedFamilyInstance = initalSelectedElements;

                        interferenceCheckUtilities.InterferenceRunManager = this._elementBrowser.bidBrowser.InterferenceRunManagerTable;
                        interferenceCheckUtilities.elementSpaceDictionary = elementSpaceDictionary;

                        // Every input is set before InvokeInterferenceCheck. Redundant results are
                        // removed before the intersection dictionary is read.
                        interferenceCheckUtilities.InvokeInterferenceCheck();
                        interferenceCheckUtilities.EliminateRedundantInterferenceElements(true);

                        if (interferenceCheckUtilities.GetElementIntersectionDictionary != null
                            && interferenceCheckUtilities.GetElementIntersectionDictionary.Count > 0)
                        {
                            // Tables are generated only when intersections were found.
                            // ElementsDictionary, ElementRelations and AdditionalInfo are then all
                            // replaced by the new results, so no earlier entry survives a full
                            // refresh.
                            interferenceCheckUtilities.GenerateTables();

                            this._elementBrowser.bidBrowser.elementSpaceDictionary = elementSpaceDictionary;

                            this._elementBrowser.bidBrowser.ElementsDictionary = interferenceCheckUtilities.GetElementIntersectionDictionary;
                            this._elementBrowser.bidBrowser.ElementRelations = interferenceCheckUtilities.ElementRelations;
                            this._elementBrowser.bidBrowser.AdditionalInfo = interferenceCheckUtilities.AditionalInfo;

                            this._elementBrowser.RegenerateTreeInterferenceWithTable(startNewInterference: false);
                        }
                        else
                        {
                            // With no intersections found, ElementsDictionary is emptied, while
                            // ElementRelations and AdditionalInfo keep their previous rows.
                            this._elementBrowser.bidBrowser.ElementsDictionary.Clear();
                            this._elementBrowser.RegenerateTreeInterferenceWithTable(startNewInterference: false);
                        }
                    }
                    else
                    {
                        this._elementBrowser.bidBrowser.ElementsDictionary.Clear();
                        this._elementBrowser.RegenerateTreeInterferenceWithTable(startNewInterference: false);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void menuItemRefreshElementInterference_Click(object sender, EventArgs e)
        {
            RefreshSelectedElementsInterferenceCheckData();
        }

        /// <summary>
        /// Re-checks only the elements behind the selected tree node and merges the result into the
        /// browser's existing data. It needs a selected node and a non-empty ElementsDictionary and
        /// _treeRows, and does nothing otherwise. If none of the node's rows yields a main element,
        /// it also ends without rebuilding the tree.
        /// </summary>
        private void RefreshSelectedElementsInterferenceCheckData()
        {
            try
            {
                if (this._elementBrowser.bidBrowser.TreeView.SelectedNode != null
                    && this._elementBrowser.bidBrowser.ElementsDictionary != null
                    && this._elementBrowser.bidBrowser.ElementsDictionary.Count > 0
                    && this._elementBrowser.bidBrowser._treeRows != null
                    && this._elementBrowser.bidBrowser._treeRows.Count > 0)
                {
                    TreeNode selectedTreeNode = this._elementBrowser.bidBrowser.TreeView.SelectedNode;
                    // A selected node that is missing from _treeRows throws here, and the outer
                    // catch reports the error without changing anything.
                    List<DataRow> dataRows = this._elementBrowser.bidBrowser._treeRows[selectedTreeNode];

                    // Collects the UNIQUE_IDs of the rows that supplied an element. It is later
                    // handed to RemoveRowsFromRelatedElement, and the HashSet keeps each id once
                    // even when several rows share it.
                    HashSet<string> uids = new HashSet<string>();
                    if (dataRows != null && dataRows.Count > 0)
                    {
                        List<Element> initalSelectedElements = new List<Element>();

                        foreach (var dataRow in dataRows)
                        {
                            try
                            {
                                string uId = dataRow["UNIQUE_ID"] as string;

                                if (!string.IsNullOrEmpty(uId) && CheckIfElementIsMainElement(this._elementBrowser.bidBrowser.ElementRelations, uId))
                                {
                                    // The element comes from the ZALTEZAElementHid column as an
                                    // ElementInfoCS. If that value is missing or of another type,
                                    // the row adds nothing and its uid is not recorded.
                                    ElementInfoCS elementData = dataRow["ZALTEZAElementHid"] as ElementInfoCS;

                                    if (elementData != null && elementData.Element != null)
                                    {
                                        // Two rows holding the same element add it twice to this
                                        // list, while the uid set still holds it once.
                                        initalSelectedElements.Add(elementData.Element);

                                        if (!uids.Contains(uId))
                                        {
                                            uids.Add(uId);
                                        }
                                    }
                                } 
                            }
                            catch
                            { }
                        }

                        if (initalSelectedElements != null && initalSelectedElements.Count > 0)
                        {
                            // Applies the same Id probe as RefreshAllInterferenceData, dropping
                            // elements that no longer read.
                            List<Element> checkedSelectedElements = new List<Element>(1);

                            foreach (var item in initalSelectedElements)
                            {
                                bool isValid = true;
                                try
                                {
                                    _ = item.Id;
                                }
                                catch
                                {
                                    isValid = false;
                                }

                                if (isValid)
                                {
                                    checkedSelectedElements.Add(item);
                                }
                            }

                            if (checkedSelectedElements != null && checkedSelectedElements.Count > 0)
                            {
                                // Example: a node whose two main-element rows both still read
                                // sends both elements and both uids. If both elements had been
                                // deleted, the else branch instead prunes the stored dictionary
                                // and regenerates the tables without a new check.
                                UpdateElementsIntersections(uids, checkedSelectedElements);
                                this._elementBrowser.RegenerateTreeInterferenceWithTable(startNewInterference: false);
                            }
                            else
                            {
                                CleanElementsIntersections();
                                this._elementBrowser.RegenerateTreeInterferenceWithTable(startNewInterference: false);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds ElementsDictionary without rerunning the check. Each key whose Id still reads
        /// is kept with only the readable entries of its list. A null list becomes empty, and a
        /// null entry is dropped because reading its Id throws. For example, {A: [B, X]} with X
        /// deleted becomes {A: [B]}.
        /// </summary>
        private void CleanElementsIntersections()
        {
            var newDict = new Dictionary<Element, List<Element>>();
            foreach (var item in this._elementBrowser.bidBrowser.ElementsDictionary)
            {
                if (item.Key != null)
                {
                    bool isValid = true;
                    try
                    {
                        _ = item.Key.Id;
                    }
                    catch
                    {
                        isValid = false;
                    }

                    if (isValid)
                    {
                        List<Element> joinedWith = new List<Element>();
                        if (item.Value != null)
                        {
                            foreach (Element element in item.Value)
                            {
                                bool isValid2 = true;
                                try
                                {
                                    _ = element.Id;
                                }
                                catch
                                {
                                    isValid2 = false;
                                }

                                if (isValid2)
                                {
                                    joinedWith.Add(element);
                                }
                            }
                        }

                        newDict.Add(item.Key, joinedWith);
                    }
                }
            }

            if (this._elementBrowser.bidBrowser.ElementsDictionary != null)
            {
                // The old dictionary object is cleared before the new one is assigned, so any
                // other holder of that object sees it empty.
                this._elementBrowser.bidBrowser.ElementsDictionary.Clear();
            }

            this._elementBrowser.bidBrowser.ElementsDictionary = newDict;
            Dictionary<long, long> elementSpaceDic = this._elementBrowser.bidBrowser.elementSpaceDictionary;
            UpdateSpaceDependenceOfElemenets(ref elementSpaceDic, this._elementBrowser.uiApp);

            InterferenceCheckUtilities interferenceCheckUtilities = new InterferenceCheckUtilities(this._elementBrowser.uiApp);
            interferenceCheckUtilities.elementSpaceDictionary = elementSpaceDic;

            // GenerateTables works on the pruned dictionary set here. No SetSelectedFamilyInstance
            // or InvokeInterferenceCheck call is made, so intersections are not recomputed, only
            // the ElementRelations and AdditionalInfo tables.
            interferenceCheckUtilities.GetElementIntersectionDictionary = this._elementBrowser.bidBrowser.ElementsDictionary;

            interferenceCheckUtilities.GenerateTables();

            this._elementBrowser.bidBrowser.ElementRelations = interferenceCheckUtilities.ElementRelations;
            this._elementBrowser.bidBrowser.AdditionalInfo = interferenceCheckUtilities.AditionalInfo;
        }

        /// <summary>
        /// Runs the check for the given elements only, then merges. Rows for initialElementUids go
        /// to RemoveRowsFromRelatedElement, the elements are removed as keys of ElementsDictionary,
        /// and the new relation rows, info rows and intersection entries are appended. If the check
        /// finds nothing, the elements are still removed and nothing is added.
        /// </summary>
        private void UpdateElementsIntersections(HashSet<string> initialElementUids, List<Element> initialSelectedElements)
        {
            Dictionary<long, long> elementSpaceDictionary = this._elementBrowser.bidBrowser.elementSpaceDictionary;
            UpdateSpaceDependenceOfElemenets(ref elementSpaceDictionary, this._elementBrowser.uiApp);

            InterferenceCheckUtilities interferenceCheckUtilities = new InterferenceCheckUtilities(this._elementBrowser.uiApp);
            interferenceCheckUtilities.SetSelectedFamilyInstance = initialSelectedElements;

            interferenceCheckUtilities.elementSpaceDictionary = elementSpaceDictionary;
            interferenceCheckUtilities.InterferenceRunManager = this._elementBrowser.bidBrowser.InterferenceRunManagerTable;

            interferenceCheckUtilities.InvokeInterferenceCheck();
            interferenceCheckUtilities.EliminateRedundantInterferenceElements(true);

            // Old data is touched only after the check has finished. An exception thrown by the
            // check leaves ElementsDictionary and the tables as they were.
            this._elementBrowser.bidBrowser.RemoveRowsFromRelatedElement(initialElementUids);

            // remove initial elements

            foreach (var item in initialSelectedElements)
            {
                // The selected elements are removed as keys so that their fresh results, added
                // below, can take the same keys.
                if (this._elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(item))
                {
                    this._elementBrowser.bidBrowser.ElementsDictionary.Remove(item);
                }
            }

            // add related elements

            if (interferenceCheckUtilities.GetElementIntersectionDictionary != null
                && interferenceCheckUtilities.GetElementIntersectionDictionary.Count > 0)
            {
                interferenceCheckUtilities.GenerateTables();

                if (interferenceCheckUtilities.ElementRelations != null)
                {
                    foreach (DataRow dataRow in interferenceCheckUtilities.ElementRelations.Rows)
                    {
                        try
                        {
                            // Only the ElementID and JoinsToElementID columns are copied. A row
                            // that fails to copy, for example because a column is missing, is
                            // skipped without stopping the merge.
                            DataRow newRow = this._elementBrowser.bidBrowser.ElementRelations.NewRow();
                            newRow["ElementID"] = dataRow["ElementID"];
                            newRow["JoinsToElementID"] = dataRow["JoinsToElementID"];
                            this._elementBrowser.bidBrowser.ElementRelations.Rows.Add(newRow);
                        }
                        catch
                        { }
                    }
                }

                if (interferenceCheckUtilities.AditionalInfo != null)
                {
                    foreach (DataRow dataRow in interferenceCheckUtilities.AditionalInfo.Rows)
                    {
                        try
                        {
                            // Applies the same per-row copy to AdditionalInfo, using the UNIQUE_ID
                            // and SpatialElementId columns.
                            DataRow newRow = this._elementBrowser.bidBrowser.AdditionalInfo.NewRow();
                            newRow["UNIQUE_ID"] = dataRow["UNIQUE_ID"];
                            newRow["SpatialElementId"] = dataRow["SpatialElementId"];
                            this._elementBrowser.bidBrowser.AdditionalInfo.Rows.Add(newRow);
                        }
                        catch
                        { }
                    }
                }

                foreach (var item in interferenceCheckUtilities.GetElementIntersectionDictionary)
                {
                    if (item.Key != null)
                    {
                        if (item.Value != null && item.Value != null)
                        {
                            // Add throws for a key that is already in ElementsDictionary. That
                            // exception is not caught here, so it reaches the caller's message
                            // box, and the table rows appended above stay.
                            this._elementBrowser.bidBrowser.ElementsDictionary.Add(item.Key, item.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A uid counts as a main element when relationsTable has at least one row whose ElementID
        /// equals it. Single quotes are doubled for DataTable filter syntax, so uid a'b gives the
        /// filter [ElementID] = 'a''b', and a null uid is matched as an empty string. A null table,
        /// a missing column or any other Select failure returns false.
        /// </summary>
        public static bool CheckIfElementIsMainElement(DataTable relationsTable, string uid)
        {
            bool isMain = false;

            try
            {
                string rowFilter = "[ElementID] = '" + (uid ?? string.Empty).Replace("'", "''") + "'";
                DataRow[] mainElementSelectResults = relationsTable.Select(rowFilter);

                if (mainElementSelectResults != null && mainElementSelectResults.Count() > 0)
                {
                    isMain = true;
                }
            }
            catch
            { }

            return isMain;
        }

        /// <summary>
        /// Corrects, in place, which spatial element each element id belongs to, and never adds or
        /// removes keys. Only spaces already present as values are searched. Each found id that is
        /// already a key gets the space whose box it intersects, and if two boxes match, the space
        /// visited last wins. For example, {101→5, 102→5} stays unchanged even when space 7's box
        /// contains 102, because 7 is not a value in the map.
        /// </summary>
        public static void UpdateSpaceDependenceOfElemenets(ref Dictionary<long, long> elementSpaceDic, UIApplication uiApp)
        {
            if (elementSpaceDic != null && elementSpaceDic.Count > 0)
            {
                try
                {
                    // Distinct means each space is searched once, so
                    // GetSpatialElementInsideElements never adds the same key twice.
                    List<long> distingtSpatialIds = elementSpaceDic.Values.Distinct().ToList();

                    if (distingtSpatialIds != null && distingtSpatialIds.Count > 0)
                    {
                        Dictionary<long, List<long>> spaceElements = new Dictionary<long, List<long>>();
                        GetSpatialElementInsideElements(uiApp, distingtSpatialIds, spaceElements);

                        if (spaceElements != null && spaceElements.Count > 0)
                        {
                            foreach (var space in spaceElements)
                            {
                                if (space.Value != null && space.Value.Count > 0)
                                {
                                    foreach (long item in space.Value)
                                    {
                                        try
                                        {
                                            if (elementSpaceDic.ContainsKey(item))
                                            {
                                                elementSpaceDic[item] = space.Key;
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// For each id that resolves to a SpatialElement with a bounding box, stores the ids of all
        /// non-type, view-independent elements whose boxes intersect that box. This is box overlap,
        /// not true containment. Ids that fail to resolve, have no box or match nothing get no
        /// entry, and a failure for one id skips only that id.
        /// </summary>
        private static void GetSpatialElementInsideElements(UIApplication uiApp, List<long> distingtSpatialIds, Dictionary<long, List<long>> spaceElements)
        {
            foreach (long item in distingtSpatialIds)
            {
                try
                {
                    // Anything that is not a SpatialElement, the base of rooms, spaces and areas,
                    // is skipped.
                    var spacialElement = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, item) as SpatialElement;

                    if (spacialElement != null)
                    {
                        // Passing null asks for the model bounding box instead of a view-specific
                        // one.
                        var boundingBox = spacialElement.get_BoundingBox(null);

                        if (boundingBox != null)
                        {
                            var outLine = new Outline(boundingBox.Min, boundingBox.Max);

                            if (outLine != null)
                            {
                                var boundingBoxFilter = new BoundingBoxIntersectsFilter(outLine);
                                
                                if (boundingBoxFilter != null)
                                {
                                    ICollection<ElementId> elems = new FilteredElementCollector(uiApp.ActiveUIDocument.Document)
                                        .WherePasses(boundingBoxFilter)
                                        .WhereElementIsNotElementType()
                                        .WhereElementIsViewIndependent()
                                        .ToElementIds();

                                    if (elems != null && elems.Count > 0)
                                    {
                                        spaceElements.Add(item, new List<long>());

                                        foreach (ElementId elId in elems)
                                        {
                                            try
                                            {
                                                if (elId != null)
                                                {
                                                    spaceElements[item].Add(elId.IntOrLong());
                                                }
                                            }
                                            catch
                                            { }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }
    }
}
