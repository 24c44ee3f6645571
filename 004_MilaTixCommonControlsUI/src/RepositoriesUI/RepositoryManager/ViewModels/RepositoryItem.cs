using MilaTix.Wpf.Extensions.Base;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// One configuration in the manager's list. Setting Item again refreshes what the list shows of it.
    /// </summary>
    public class RepositoryItem<T> : BindableBase
    {
        private T _item;

        public T Item
        {
            get => _item;
            set
            {
                _item = value;
                OnPropertyChanged();
            }
        }

        public RepositoryItem(T item)
        {
            _item = item;
        }
    }
}
