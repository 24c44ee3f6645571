using System.Collections.Generic;
using System.Windows;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>The configurations to pick from and the one picked.</summary>
    public class ConfigSelectionMainVM<T>
    {
        public ConfigSelectionMainVM(Window view)
        {
            View = view;
        }

        public Window View { get; }
        public List<T> AvailableConfigurations { get; set; } = new List<T>();
        public T CurrentConfig { get; set; }
    }
}
