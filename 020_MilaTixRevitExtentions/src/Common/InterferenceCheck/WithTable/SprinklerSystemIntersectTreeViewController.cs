using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.Modify3.Interfaces;

namespace MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    /// <summary>
    /// The tree of an interference browser filled from relation tables: under the document, a node per checked
    /// element (a key of the browser's ElementsDictionary) holding its row, and below it a node per element it
    /// clashes with holding that element's row. Rows are found by UNIQUE_ID.
    /// </summary>
    public class SprinklerSystemIntersectTreeViewController : ITreeViewController
    {
        public BidBrowserModify2 bidBrowser;

        public virtual void UpdateTree(List<string> groupFields)
        {
            bidBrowser._treeRows.Clear();
            TreeView treeView = bidBrowser.treeView;
            treeView.Nodes.Clear();
            treeView.BeginUpdate();
            TreeNode root = treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));
            AddNodes(root);
            treeView.EndUpdate();
            root.Expand();
            treeView.SelectedNode = root;
        }

        protected virtual void AddNodes(TreeNode root)
        {
            foreach (KeyValuePair<Element, List<Element>> pair in bidBrowser.ElementsDictionary ?? new Dictionary<Element, List<Element>>())
            {
                TreeNode node = AddElementNode(root, pair.Key);
                foreach (Element other in pair.Value ?? new List<Element>())
                {
                    AddElementNode(node, other);
                }
            }
        }

        /// <summary>A node named by the element, holding its row when the table has one.</summary>
        protected TreeNode AddElementNode(TreeNode parent, Element element)
        {
            TreeNode node = parent.Nodes.Add(element.Id.ToString(), element.Name + " [" + element.Id + "]");
            node.Tag = new BidBrowserTreeViewTag("UNIQUE_ID", element.UniqueId, element);
            DataTable table = bidBrowser._dataTable;
            DataRow row = bidBrowser.GetRowByUNIQUEID(element.UniqueId, ref table);
            if (row != null)
            {
                bidBrowser._treeRows[node] = new List<DataRow> { row };
            }
            return node;
        }
    }

    /// <summary>The same tree with the spaces first: a node per space of the checked elements, then the elements in it and what they clash with.</summary>
    public class SprinklerSystemIntersectTreeView_ReverseSpace_Controller : SprinklerSystemIntersectTreeViewController
    {
        protected override void AddNodes(TreeNode root)
        {
            Dictionary<string, TreeNode> spaces = new Dictionary<string, TreeNode>();
            foreach (KeyValuePair<Element, List<Element>> pair in bidBrowser.ElementsDictionary ?? new Dictionary<Element, List<Element>>())
            {
                SpatialElement space = bidBrowser.GetSpatialElementFromReletions(pair.Key.UniqueId);
                string key = space == null ? "" : space.Id.ToString();
                if (!spaces.TryGetValue(key, out TreeNode spaceNode))
                {
                    spaceNode = root.Nodes.Add(key, space == null ? Ac.Mui.Localization.GetString("globalCaptionEmptyPlus") : space.Name);
                    spaces.Add(key, spaceNode);
                }
                TreeNode node = AddElementNode(spaceNode, pair.Key);
                foreach (Element other in pair.Value ?? new List<Element>())
                {
                    AddElementNode(node, other);
                }
            }
        }
    }
}
