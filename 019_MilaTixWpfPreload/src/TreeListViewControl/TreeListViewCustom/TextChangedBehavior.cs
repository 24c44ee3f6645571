namespace MilaTix.TreeListViewControl.TreeListViewCustom
{
    /// <summary>
    /// Behaviour of the tree-list-view control's text boxes. Preloader.Load creates one so that the control library
    /// is loaded before XAML that names it is parsed; nothing else of it is called.
    /// </summary>
    public class TextChangedBehavior
    {
    }
}
