namespace MilaTix.Revit.Extentions.BIDGUI.Interfaces
{
    /// <summary>Builds a control's tree from its data.</summary>
    public interface ITreeViewController
    {
        void UpdateTree();
    }
}
