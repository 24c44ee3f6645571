using System.Collections.Generic;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// The configurations offered by a ConfigSelectionMainView and the one chosen.
    /// </summary>
    public class ConfigSelectionMainVM<T>
    {
        public ConfigSelectionMainVM(ConfigSelectionMainView view)
        {
            View = view;
        }

        public ConfigSelectionMainView View { get; }
        public IEnumerable<T> AvailableConfigurations { get; set; }
        public T CurrentConfig { get; set; }
    }
}
