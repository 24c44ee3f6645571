using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.ElementsFilter
{
    /// <summary>The check-box tree's helpers: checks passed down and up, counts, leaves and expanded paths.</summary>
    public static class TreeNodeExtensions
    {
        /// <summary>Gives all descendants the node's check.</summary>
        public static void checkNodes(this TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
                child.checkNodes();
            }
        }

        /// <summary>Checks each ancestor whose children are all checked, unchecks the others.</summary>
        public static void checkParents(this TreeNode node)
        {
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
                parent.Checked = parent.Nodes.Cast<TreeNode>().All(n => n.Checked);
        }

        public static int CountAllDescendantNodes(TreeNode node) => node.Nodes.Cast<TreeNode>().Sum(n => 1 + CountAllDescendantNodes(n));

        public static int CountSelectedDescendantNodes(TreeNode node) =>
            node.Nodes.Cast<TreeNode>().Sum(n => (n.Checked ? 1 : 0) + CountSelectedDescendantNodes(n));

        /// <summary>The checked nodes under a node (with onlySelected; else all nodes), the node itself first when checked.</summary>
        public static IEnumerable<TreeNode> GetOnlySelected(TreeNode node, bool onlySelected)
        {
            var result = new List<TreeNode>();
            if (!onlySelected || node.Checked) result.Add(node);
            foreach (TreeNode child in node.Nodes) result.AddRange(GetOnlySelected(child, onlySelected));
            return result;
        }

        /// <summary>The nodes of a list that have no children.</summary>
        public static IEnumerable<TreeNode> GetLeafNodes(IEnumerable<TreeNode> nodes) => nodes.Where(n => n.Nodes.Count == 0).ToList();

        /// <summary>Expands the node at a full path (as TreeNode.FullPath gives it) below this node, and its parents.</summary>
        public static void ExpandPath(this TreeNode node, string path)
        {
            if (node.FullPath == path) { node.Expand(); return; }
            foreach (TreeNode child in node.Nodes)
                if (path == child.FullPath || path.StartsWith(child.FullPath + child.TreeView?.PathSeparator))
                {
                    node.Expand();
                    child.ExpandPath(path);
                    return;
                }
        }

        /// <summary>The full paths of the expanded nodes, this one included.</summary>
        public static List<string> GetExpandedPaths(this TreeNode node)
        {
            var paths = new List<string>();
            if (node.IsExpanded) paths.Add(node.FullPath);
            foreach (TreeNode child in node.Nodes) paths.AddRange(child.GetExpandedPaths());
            return paths;
        }
    }
}
