using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader.BidBrowserController
{
    /// <summary>
    /// The element browser showing a classification: the tree is the classification's own hierarchy (UniformatEntries)
    /// under a root named by the category filter; each node shows the row of its code and the rows below it. With
    /// FilterDataByCategories set (and a category other than All), only entries of that category and their ancestors stay.
    /// </summary>
    public class Bidbrowser2Uniformat : BidBrowserModify2
    {
        public string SelectedCategoryForFilter;
        public bool FilterDataByCategories;
        public string LevelTitle;

        public override void UpdateTree()
        {
            if (!UniformatReader || UniformatEntries == null)
            {
                base.UpdateTree();
                return;
            }
            _treeRows.Clear();
            treeView.Nodes.Clear();
            treeView.BeginUpdate();
            TreeNode root = treeView.Nodes.Add(string.IsNullOrEmpty(SelectedCategoryForFilter) ? GlobalParameters.All_CategoryName : SelectedCategoryForFilter);
            foreach (UniformatEntry entry in UniformatEntries)
            {
                AddEntry(root, entry);
            }
            treeView.EndUpdate();
            root.Expand();
            treeView.SelectedNode = root;
        }

        private bool Filtering => FilterDataByCategories && !string.IsNullOrEmpty(SelectedCategoryForFilter) &&
                                  SelectedCategoryForFilter != GlobalParameters.All_CategoryName;

        /// <summary>Adds the entry's node when it or an entry below it passes the category filter.</summary>
        private bool AddEntry(TreeNode parent, UniformatEntry entry)
        {
            TreeNode node = new TreeNode(entry.Code + " - " + entry.Title) { Tag = entry };
            bool keep = false;
            foreach (UniformatEntry child in entry.Childs)
            {
                keep |= AddEntry(node, child);
            }
            DataRow row = GetDataRowByUniformatCode(entry.Code);
            bool own = row != null && (!Filtering || (_dataTable.Columns.Contains(GlobalParameters.Column_Category) &&
                                                      row[GlobalParameters.Column_Category].ToString() == SelectedCategoryForFilter));
            if (own)
            {
                _treeRows[node] = new List<DataRow> { row };
            }
            if (own || keep)
            {
                parent.Nodes.Add(node);
            }
            return own || keep;
        }
    }
}
