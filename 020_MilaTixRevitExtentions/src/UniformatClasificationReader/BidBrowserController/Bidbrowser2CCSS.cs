using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController
{
    /// <summary>
    /// The element browser showing the CCS classification: classes, subclasses and synonyms as the tree (CCSSEntries),
    /// each node showing its row (found by Column_Code, the entry's GUID) and the rows below it. Text in treeSearch
    /// keeps only the entries whose code or description holds it, with their ancestors.
    /// </summary>
    public class Bidbrowser2CCSS : BidBrowserModify2
    {
        private TreeSearchText _searchSubscribed;

        public override void UpdateTree()
        {
            if (!UniformatReader || CCSSEntries == null)
            {
                base.UpdateTree();
                return;
            }
            if (treeSearch != null && _searchSubscribed != treeSearch)
            {
                _searchSubscribed = treeSearch;
                treeSearch.SearchChanged += (s, e) => UpdateTree();
            }
            string search = treeSearch?.SearchText ?? "";
            _treeRows.Clear();
            treeView.Nodes.Clear();
            treeView.BeginUpdate();
            TreeNode root = treeView.Nodes.Add("CCS");
            foreach (CCSSEntry entry in CCSSEntries)
            {
                AddEntry(root, entry, search);
            }
            treeView.EndUpdate();
            root.Expand();
            treeView.SelectedNode = null;
            treeView.SelectedNode = root;
        }

        private bool AddEntry(TreeNode parent, CCSSEntry entry, string search)
        {
            string text = string.IsNullOrEmpty(entry.Code) ? entry.Description : entry.Code + " - " + entry.Description;
            TreeNode node = new TreeNode(text) { Tag = entry };
            bool keep = false;
            if (entry.Childs != null)
            {
                foreach (CCSSEntry child in entry.Childs)
                {
                    keep |= AddEntry(node, child, search);
                }
            }
            bool own = search.Length == 0 || (text ?? "").IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0;
            if (own)
            {
                DataRow row = GetDataRowByUniformatCode(entry.GUID);
                if (row != null)
                {
                    _treeRows[node] = new List<DataRow> { row };
                }
            }
            if (own || keep)
            {
                parent.Nodes.Add(node);
            }
            return own || keep;
        }
    }
}
