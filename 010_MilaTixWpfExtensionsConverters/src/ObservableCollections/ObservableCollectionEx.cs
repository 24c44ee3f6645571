using System.Collections.ObjectModel;

namespace MilaTix.Wpf.Extensions.ObservableCollections
{
    /// <summary>An observable collection, as the tools' view models hold their lists.</summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
    }
}
