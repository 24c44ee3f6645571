using System.Collections.ObjectModel;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace MilaTix.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The view model of a configuration tree: the configuration it shows and its nodes. The save, save as and
    /// rename of the configuration window are forwarded to it.
    /// </summary>
    public class TreeWindowVM
    {
        public TreeWindowVM()
        {
        }

        public TreeWindowVM(IWorkShopmanager model)
        {
            Model = model;
        }

        public IWorkShopmanager Model { get; }
        public string Name => Model?.ConfigurationName;
        public ObservableCollection<TreeViewNodeProvider> TreeNodes { get; } = new ObservableCollection<TreeViewNodeProvider>();

        public virtual void SaveConfig()
        {
        }

        public virtual void SaveAsConfig()
        {
        }

        public virtual void RenameConfig()
        {
        }
    }
}
