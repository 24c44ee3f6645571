/*
 * Adds interference-check commands to the element browser's context menus and keeps its
 * interference data current. InitalizeMenuCommands attaches a handler to an existing grid menu
 * item. It also builds a new tree-view menu whose items either forward to _elementBrowser._bem or
 * re-run the interference check. Both refresh paths collect elements whose Id can still be read
 * and pass them to InterferenceCheckUtilities, together with the browser's elementSpaceDictionary
 * and InterferenceRunManager. They write the hits back into bidBrowser.ElementsDictionary and then
 * call RegenerateTree(false). The tree menu's Opening handler uses the selected node and _treeRows
 * to decide whether the single-element refresh is offered.
 */
using Autodesk.Revit.UI;
using MilaTix.Common.Utilities;
using MilaTix.Revit.Extentions.BIMExtentions.Revit2015.Utilities;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using Ac.BIM.ModelData.Revit.Extentions.Controls;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Controls.Modify2.Controllers;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Data;
using MilaTix.Utilities;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.Common.Utilities.AppDomainUtils;
using MilaTix.ElementExtentions;
using MilaTix.Utilities.AppDomainUtils;




namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>
    /// Works through the base controller's GridContextMenu and _elementBrowser; apart from the menu
    /// item fields, all data it reads and writes lives on _elementBrowser.bidBrowser.
    /// </summary>
    public class Modify2CommonCommandsForInterference : Modify2CommonCommandsCntroller
    {
        private ToolStripMenuItem menuItemRefreshElementInterference;
        private ToolStripMenuItem menuItemRefreshAllInterference;
        /// <summary>
        /// Created in InitalizeMenuCommands; its Enabled state is recomputed each time the tree
        /// menu opens.
        /// </summary>
        private ToolStripMenuItem menuItemRefreshElementInterferenceInTree;
        private ToolStripMenuItem menuItemRefreshAllInterferenceInTree;
        private ToolStripMenuItem menuItemShowElementById;
        private ToolStripMenuItem menuItemIsolateSelectedElementsInActiveView;
        private ToolStripMenuItem menuItemUnhideHiddenElements;

        public Modify2CommonCommandsForInterference()
        {
        }

        /// <summary>
        /// Does two separate setups, each in its own try with an empty catch: hooking the grid item
        /// and building the tree menu. A failure in the tree part leaves the grid hook in place,
        /// and every failure is silent, so the caller gets no sign that a menu is incomplete.
        /// </summary>
        public override void InitalizeMenuCommands()
        {
            try
            {
                // The item is looked up by the name "miCalculateValue"; when it is not found, no
                // handler is attached and the tree menu is still built.
                ToolStripMenuItem toolStripMenuItemCalculateValue = GuiControlUtils.GetToolStripMenuItemByName(GridContextMenu.Items, "miCalculateValue");
                if (toolStripMenuItemCalculateValue != null)
                {
                    toolStripMenuItemCalculateValue.Click += new System.EventHandler(this.menuItemCalculateValue_Click);
                }
                try
                {
                    // Each call builds a fresh strip that replaces whatever menu the tree view
                    // had, so items from an earlier menu are not kept.
                    ContextMenuStrip treeviewContextMenuStrip = new ContextMenuStrip();

                    this.menuItemRefreshElementInterferenceInTree = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuItemRefreshElementInterferenceInTree.Name = "menuItemRefreshElementInterferenceInTree";
                    this.menuItemRefreshElementInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    this.menuItemRefreshElementInterferenceInTree.Text = Ac.Mui.Localization.GetString("menuItemRefreshElementInterference");
                    this.menuItemRefreshElementInterferenceInTree.Click += new System.EventHandler(this.menuItemRefreshElementInterferenceInTree_Click);
                    treeviewContextMenuStrip.Items.Add(this.menuItemRefreshElementInterferenceInTree);

                    this.menuItemRefreshAllInterferenceInTree = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuItemRefreshAllInterferenceInTree.Name = "menuItemRefreshAllInterferenceInTree";
                    this.menuItemRefreshAllInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    this.menuItemRefreshAllInterferenceInTree.Text = Ac.Mui.Localization.GetString("menuItemRefreshAllInterference");
                    this.menuItemRefreshAllInterferenceInTree.Click += new System.EventHandler(this.menuItemRefreshAllInterferenceInTree_Click);
                    treeviewContextMenuStrip.Items.Add(this.menuItemRefreshAllInterferenceInTree);

                    treeviewContextMenuStrip.Items.Add(new ToolStripSeparator());

                    menuItemShowElementById = new ToolStripMenuItem();
                    menuItemShowElementById.Name = "menuItemShowElementById";
                    menuItemShowElementById.Tag = "menuItemShowElementById";
                    menuItemShowElementById.Size = new System.Drawing.Size(203, 22);
                    menuItemShowElementById.Text = Ac.Mui.Localization.GetString("menuItemShowElementById");
                    menuItemShowElementById.Click += new EventHandler(menuItemShowElementById_Click);
                    treeviewContextMenuStrip.Items.Add(menuItemShowElementById);

                    menuItemIsolateSelectedElementsInActiveView = new ToolStripMenuItem();
                    menuItemIsolateSelectedElementsInActiveView.Name = "menuItemIsolateSelectedElementsInActiveView";
                    menuItemIsolateSelectedElementsInActiveView.Tag = "menuItemIsolateSelectedElementsInActiveView";
                    menuItemIsolateSelectedElementsInActiveView.Size = new System.Drawing.Size(203, 22);
                    menuItemIsolateSelectedElementsInActiveView.Text = Ac.Mui.Localization.GetString("menuItemIsolateSelectedElementsInActiveView");
                    menuItemIsolateSelectedElementsInActiveView.Click += new EventHandler(menuItemIsolateSelectedElementsInActiveView_Click);
                    treeviewContextMenuStrip.Items.Add(menuItemIsolateSelectedElementsInActiveView);

                    menuItemUnhideHiddenElements = new ToolStripMenuItem();
                    menuItemUnhideHiddenElements.Name = "menuItemUnhideHiddenElements";
                    menuItemUnhideHiddenElements.Tag = "menuItemUnhideHiddenElements";
                    menuItemUnhideHiddenElements.Size = new System.Drawing.Size(203, 22);
                    menuItemUnhideHiddenElements.Text = Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements");
                    menuItemUnhideHiddenElements.Click += new EventHandler(menuItemUnhideHiddenElements_Click);
                    treeviewContextMenuStrip.Items.Add(menuItemUnhideHiddenElements);

                    // The strip is attached only after all items are built, so an exception while
                    // building leaves the tree's previous menu in place. Opening is subscribed
                    // through the property right after the assignment.
                    _elementBrowser.bidBrowser.TreeView.ContextMenuStrip = treeviewContextMenuStrip;
                    _elementBrowser.bidBrowser.TreeView.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
                }
                catch
                {
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Rebuilds the tree from the current ElementsDictionary without re-running the
        /// interference check; any error is ignored.
        /// </summary>
        private void menuItemCalculateValue_Click(object sender, EventArgs e)
        {
            try
            {
                _elementBrowser.RegenerateTree(false);
            }
            catch
            { }
        }

        /// <summary>
        /// The three view commands only forward to _bem and do nothing while it is null.
        /// </summary>
        private void menuItemShowElementById_Click(object sender, EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.ShowElement();
            }
        }

        private void menuItemIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.IsoleteSelectedElementsInDataGrid();
            }
        }

        private void menuItemUnhideHiddenElements_Click(object sender, EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.UnhideHiddenElemens();
            }
        }
        /// <summary>
        /// Both refresh items are enabled first and then narrowed. With no selection, only the
        /// single-element item is disabled and the full refresh stays available. Otherwise the
        /// single-element item is enabled only for a node that has a parent, has at least one child
        /// and is itself a key in _treeRows. For example, a root node or a leaf node stays disabled
        /// even if it maps to rows.
        /// </summary>
        private void ContextMenuStrip_Opening(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.menuItemRefreshElementInterferenceInTree != null && this.menuItemRefreshAllInterferenceInTree != null)
            {
                this.menuItemRefreshElementInterferenceInTree.Enabled = true;
                this.menuItemRefreshAllInterferenceInTree.Enabled = true;
                if (_elementBrowser.bidBrowser.TreeView.SelectedNode == null)
                {
                    this.menuItemRefreshElementInterferenceInTree.Enabled = false;
                    return;
                }
                bool isCompatible = true;

                if (_elementBrowser.bidBrowser.TreeView.SelectedNode.Parent == null)
                    isCompatible = false;

                if (_elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes == null ||
                     (_elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes != null && _elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes.Count == 0))
                    isCompatible = false;

                // Tests the node itself, without the parent fallback that
                // RefreshSelectedElementsInterferenceCheckData applies.
                if (!_elementBrowser.bidBrowser._treeRows.ContainsKey(_elementBrowser.bidBrowser.TreeView.SelectedNode))
                    isCompatible = false;

                this.menuItemRefreshElementInterferenceInTree.Enabled = isCompatible;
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
        /// Re-runs the interference check for every valid element key in ElementsDictionary, plus
        /// valid elements from mainInterferenceCheckElements that are not already keys. A non-empty
        /// result replaces the whole dictionary. Any exception is shown to the user.
        /// </summary>
        public void RefreshAllInterferenceData()
        {
            try
            {
                // Nothing happens when ElementsDictionary is null or empty, even if
                // mainInterferenceCheckElements holds elements.
                if (_elementBrowser.bidBrowser.ElementsDictionary != null && _elementBrowser.bidBrowser.ElementsDictionary.Count > 0)
                {
                    List<Element> selectedFamilyInstanceList = new List<Element>(_elementBrowser.bidBrowser.ElementsDictionary.Count);

                    foreach (KeyValuePair<Element, List<Element>> kvp in _elementBrowser.bidBrowser.ElementsDictionary)
                    {
                        if (kvp.Key != null)
                        {
                            bool isCompatible = true;
                            // Reading Id serves as a probe and the value read is not used: if the
                            // read throws, the key is left out of the list.
                            try
                            {
                                ElementId id = kvp.Key.Id;
                            }
                            catch
                            {
                                isCompatible = false;
                            }
                            if (isCompatible)
                                selectedFamilyInstanceList.Add(kvp.Key);
                        }
                    }

                    // Adds elements from mainInterferenceCheckElements that are not already keys,
                    // so an element present in both is checked once. A null value makes
                    // ContainsKey throw, and the catch turns that into a skip. Example: keys A and
                    // B, with B failing the probe, plus main entries {1: A, 2: C}, give the list
                    // [A, C].
                    if (_elementBrowser.bidBrowser.mainInterferenceCheckElements != null && _elementBrowser.bidBrowser.mainInterferenceCheckElements.Count > 0)
                    {
                        foreach (KeyValuePair<long, Element> kvp in _elementBrowser.bidBrowser.mainInterferenceCheckElements)
                        {
                            bool isCompatible = true;
                            try
                            {
                                if (_elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(kvp.Value))
                                {
                                    isCompatible = false;
                                }

                                ElementId id = kvp.Value.Id;
                            }
                            catch
                            {
                                isCompatible = false;
                            }
                            if (isCompatible)
                                selectedFamilyInstanceList.Add(kvp.Value);
                        }
                    }

                    if (selectedFamilyInstanceList != null && selectedFamilyInstanceList.Count > 0)
                    {
                        // The checker receives the list and the browser's shared
                        // elementSpaceDictionary and InterferenceRunManager before
                        // InvokeInterferenceCheck. Its result is read only after
                        // EliminateRedundantInterferenceElements(true) has run.
                        InterferenceCheckUtilities intr = new InterferenceCheckUtilities(_elementBrowser.uiApp);
                        intr.SetSelectedFamilyInstance = selectedFamilyInstanceList;
                        intr.elementSpaceDictionary = _elementBrowser.bidBrowser.elementSpaceDictionary;
                        intr.InterferenceRunManager = _elementBrowser.bidBrowser.InterferenceRunManager;
                        intr.InvokeInterferenceCheck();
                        intr.EliminateRedundantInterferenceElements(true);

                        // A null or empty result leaves the previous dictionary and tree unchanged
                        // rather than clearing them.
                        if (intr.GetElementIntersectionDictionary != null && intr.GetElementIntersectionDictionary.Count > 0)
                        {
                            _elementBrowser.bidBrowser.ElementsDictionary = intr.GetElementIntersectionDictionary;
                            _elementBrowser.RegenerateTree(false);
                        }
                    }
                    else
                    {
                        // Reached when no key and no main element passed the checks. The
                        // dictionary is emptied in place and the tree is rebuilt from the empty
                        // dictionary.
                        _elementBrowser.bidBrowser.ElementsDictionary.Clear();
                        _elementBrowser.RegenerateTree(false);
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
        /// Re-runs the interference check for the element behind the selected tree node. Only that
        /// element's list of hits is replaced; other entries are kept. Any exception is shown
        /// to the user.
        /// </summary>
        private void RefreshSelectedElementsInterferenceCheckData()
        {
            try
            {
                // If any of these conditions fails, the method returns without a message and
                // nothing changes.
                if (_elementBrowser.bidBrowser.TreeView.SelectedNode != null && _elementBrowser.bidBrowser.ElementsDictionary != null && _elementBrowser.bidBrowser.ElementsDictionary.Count > 0 &&
                    _elementBrowser.bidBrowser._treeRows != null && _elementBrowser.bidBrowser._treeRows.Count > 0)
                {
                    TreeNode node = _elementBrowser.bidBrowser.TreeView.SelectedNode;
                    // A node that is not a key in _treeRows resolves to its parent, so the rows and
                    // the element come from the group node.
                    if (node != null && node.Parent != null && !_elementBrowser.bidBrowser._treeRows.ContainsKey(node))
                        node = node.Parent;
                    // The indexer throws if neither the node nor its parent is a key in _treeRows; the outer catch
                    // then reports the error.
                    List<DataRow> drl = _elementBrowser.bidBrowser._treeRows[node];
                    if (drl != null && drl.Count > 0)
                    {
                        // The element is read from the first row of the group only, from its
                        // "ZALTEZAElementHid" column.
                        ElementInfoCS eh = drl[0]["ZALTEZAElementHid"] as ElementExtentions.ElementInfoCS;
                        if (eh != null && eh.Element != null)
                        {
                            // The list holds at most this one element. The probe's outcome
                            // therefore chooses between re-running the check and pruning the
                            // dictionary in the else branch.
                            List<Element> selectedFamilyInstanceList = new List<Element>(1);
                            bool isCompatible = true;
                            try
                            {
                                ElementId id = eh.Element.Id;
                            }
                            catch
                            {
                                isCompatible = false;
                            }
                            if (isCompatible)
                                selectedFamilyInstanceList.Add(eh.Element);
                            if (selectedFamilyInstanceList != null && selectedFamilyInstanceList.Count > 0)
                            {
                                InterferenceCheckUtilities intr = new InterferenceCheckUtilities(_elementBrowser.uiApp);
                                intr.SetSelectedFamilyInstance = selectedFamilyInstanceList;
                                intr.elementSpaceDictionary = _elementBrowser.bidBrowser.elementSpaceDictionary;
                                intr.InterferenceRunManager = _elementBrowser.bidBrowser.InterferenceRunManager;
                                intr.InvokeInterferenceCheck();
                                intr.EliminateRedundantInterferenceElements(true);

                                // The merge runs only when the result is non-empty and the element
                                // is still a key. Otherwise ElementsDictionary and the tree stay
                                // as they were.
                                if (intr.GetElementIntersectionDictionary != null && intr.GetElementIntersectionDictionary.Count > 0 && _elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(eh.Element))
                                {
                                    if (_elementBrowser.bidBrowser.ElementsDictionary[eh.Element] != null)
                                    {
                                        // The existing list object is emptied and refilled in
                                        // place rather than replaced, and hits from every key of
                                        // the result are appended to it. Example: a result of {E:
                                        // [X, Y]} turns E's list [Z] into [X, Y].
                                        _elementBrowser.bidBrowser.ElementsDictionary[eh.Element].Clear();
                                    }
                                    foreach (KeyValuePair<Element, List<Element>> kvp in intr.GetElementIntersectionDictionary)
                                    {
                                        if (kvp.Key != null && kvp.Value != null)
                                        {
                                            foreach (Element el in kvp.Value)
                                            {
                                                _elementBrowser.bidBrowser.ElementsDictionary[eh.Element].Add(el);
                                            }
                                        }
                                    }
                                    _elementBrowser.RegenerateTree(false);
                                }
                            }
                            else
                            {
                                // Reached when the selected element fails the Id probe. Instead of
                                // running a check, the dictionary is rebuilt, keeping only keys
                                // and listed elements whose Id still reads; a null list becomes
                                // empty. Example: {A: [X, D], D: [Y]} with D failing becomes {A:
                                // [X]}.
                                Dictionary<Element, List<Element>> intersectDict = new Dictionary<Element, List<Element>>();
                                foreach (KeyValuePair<Element, List<Element>> kvp in _elementBrowser.bidBrowser.ElementsDictionary)
                                {
                                    if (kvp.Key != null)
                                    {
                                        bool isElementIdCompatible = true;
                                        try
                                        {
                                            ElementId id = kvp.Key.Id;
                                        }
                                        catch
                                        {
                                            isElementIdCompatible = false;
                                        }
                                        if (isElementIdCompatible)
                                        {
                                            List<Element> elList = new List<Element>();
                                            if (kvp.Value != null)
                                            {
                                                foreach (Element el in kvp.Value)
                                                {
                                                    bool isElIdCompatible = true;
                                                    try
                                                    {
                                                        ElementId id = el.Id;
                                                    }
                                                    catch
                                                    {
                                                        isElIdCompatible = false;
                                                    }
                                                    if (isElIdCompatible)
                                                        elList.Add(el);
                                                }
                                            }
                                            intersectDict.Add(kvp.Key, elList);
                                        }
                                    }
                                }
                                if (_elementBrowser.bidBrowser.ElementsDictionary != null)
                                {
                                    // Clear empties the old instance for any other code still
                                    // holding it; only then is the new dictionary assigned.
                                    _elementBrowser.bidBrowser.ElementsDictionary.Clear();
                                }
                                _elementBrowser.bidBrowser.ElementsDictionary = intersectDict;
                                _elementBrowser.RegenerateTree(false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Messages from any step above, including a node missing from _treeRows, are shown
                // as they are.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
