using System.Collections.ObjectModel;

namespace MilaTix.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The nodes of a configuration tree.
    /// </summary>
    public class TreeNodeViewModel
    {
        public ObservableCollection<TreeNode> TreeNodes { get; } = new ObservableCollection<TreeNode>();
    }

    /// <summary>
    /// A tree node and the editor tabs shown for it.
    /// </summary>
    public class TreeNode
    {
        public string Name { get; set; }
        public ObservableCollection<TreeViewTab> TabsProvider { get; } = new ObservableCollection<TreeViewTab>();
    }

    public abstract class TreeViewTab
    {
    }
}
