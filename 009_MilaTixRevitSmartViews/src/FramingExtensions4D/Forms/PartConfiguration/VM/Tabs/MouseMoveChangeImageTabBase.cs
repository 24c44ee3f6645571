using MilaTix.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace MilaTix.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    /// <summary>A configuration tab: its tag picks the template that shows it, its data is what it edits.</summary>
    public class MouseMoveChangeImageTabBase : ITreeViewTabProvider
    {
        public string TAG { get; protected set; }
        public string DisplayName { get; protected set; }
        public object Data { get; set; }
    }
}
