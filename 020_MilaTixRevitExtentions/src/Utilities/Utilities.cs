using System.Collections.Generic;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.ElementExtentions.StorageClasses;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class Utilities
    {
        /// <summary>
        /// Keeps the tree node's path (its grouping columns and values, root first) as the browser's row filter.
        /// clearSelect also drops the filter by grid cells, as a user's choice of a node does; false keeps it for
        /// the UI state still to be put back.
        /// </summary>
        public static void SetRowFilter(ElementBrowserModify2 elementBrowser, TreeNode node, bool clearSelect)
        {
            List<BidBrowserTreeViewTag> tags = new List<BidBrowserTreeViewTag>();
            for (TreeNode n = node; n != null && n.Parent != null; n = n.Parent)
                tags.Insert(0, n.Tag as BidBrowserTreeViewTag);
            elementBrowser.bidBrowser.RowFilter = DataSetUtilities.GetKeyValueList4RowFilter(tags);
            if (clearSelect)
                elementBrowser.bidBrowser.RowFilterGrid = new List<KeyValue>();
        }
    }
}
