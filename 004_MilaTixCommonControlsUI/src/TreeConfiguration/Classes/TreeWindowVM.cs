using System.Collections.ObjectModel;

namespace MilaTix.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// View model of the configuration shown in a TreeConfigMainWindow. Its nodes edit the configuration object
    /// itself; a derived view model that keeps edits apart puts them into the configuration in SaveConfig,
    /// SaveAsConfig and RenameConfig, which run before the configuration is written.
    /// </summary>
    public class TreeWindowVM
    {
        public ObservableCollection<object> TreeNodes { get; } = new ObservableCollection<object>();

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
