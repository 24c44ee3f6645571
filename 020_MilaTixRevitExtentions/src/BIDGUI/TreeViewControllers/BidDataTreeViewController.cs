using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.BIDGUI.Interfaces;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;

namespace MilaTix.Revit.Extentions.BIDGUI.TreeViewControllers
{
    /// <summary>
    /// The bid data tree: the rows of the table grouped by the chosen columns under one root, the root selected (so
    /// the grid shows all rows).
    /// </summary>
    public class BidDataTreeViewController : ITreeViewController
    {
        private readonly UcBidData _bidData;

        public BidDataTreeViewController(UcBidData bidData)
        {
            _bidData = bidData;
        }

        public void UpdateTree()
        {
            var holder = _bidData.BidDataHolder;
            if (holder.DT == null)
                holder.ExtractDataFromModel(false);
            _bidData.GroupFields = _bidData.FormContentController?.GroupingFields ?? new List<string>();
            _bidData.TreeRows = new Dictionary<TreeNode, List<DataRow>>();
            _bidData.treeView.BeginUpdate();
            _bidData.treeView.Nodes.Clear();
            _bidData.treeView.EndUpdate();
            _bidData.AddNewDataRowentryToTreeView();
            var root = _bidData.treeView.Nodes[0];
            root.Expand();
            _bidData.treeView.SelectedNode = null;
            _bidData.treeView.SelectedNode = root;
        }
    }
}
