using System.Collections.ObjectModel;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace MilaTix.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>The view model of one configuration in the configuration window: the configuration and its tree.</summary>
    public class TreeWindowVM
    {
        public TreeWindowVM(IWorkShopmanager model)
        {
            Model = model;
        }

        public IWorkShopmanager Model { get; }
        public string Name => Model?.ConfigurationName;
        public ObservableCollection<TreeViewNodeProvider> TreeNodes { get; } = new ObservableCollection<TreeViewNodeProvider>();
    }
}
