namespace MilaTix.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    /// <summary>A tab of a configuration tree node: its tag (which template shows it), its title and its data.</summary>
    public interface ITreeViewTabProvider
    {
        string TAG { get; }
        string DisplayName { get; }
        object Data { get; set; }
    }
}
