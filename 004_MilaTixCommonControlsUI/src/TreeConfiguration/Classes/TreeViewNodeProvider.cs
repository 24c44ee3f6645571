using MilaTix.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MilaTix.Wpf.Extensions.ObservableCollections;

namespace MilaTix.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>A node of the configuration tree: its name, its tabs and the data they edit.</summary>
    public class TreeViewNodeProvider
    {
        public TreeViewNodeProvider(string name, ObservableCollectionEx<ITreeViewTabProvider> tabs, string tag)
        {
            Name = name;
            Tabs = tabs;
            Tag = tag;
        }

        public string Name { get; }
        public string Tag { get; }
        public ObservableCollectionEx<ITreeViewTabProvider> Tabs { get; }
        public object Data { get; set; }
    }
}
