using Prism.Events;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>
    /// Another configuration became current (picked, saved as, or left after a delete); the payload is that
    /// configuration.
    /// </summary>
    public class RepositoryChangedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// Raised before the current configuration is written, so the open editor can put its edits into it.
    /// </summary>
    public class RepositorySaveInvokedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// Raised before the current configuration is copied under a new name, so the copy holds the open edits.
    /// </summary>
    public class RepositorySaveAsInvokedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// Raised before the current configuration is renamed and written.
    /// </summary>
    public class RepositoryRenameInvokedEvent : PubSubEvent
    {
    }
}
