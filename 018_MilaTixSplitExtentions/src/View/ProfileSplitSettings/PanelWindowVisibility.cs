namespace MilaTix.SplitExtentions.View.ProfileSplitSettings
{
    /// <summary>
    /// Which groups of the split settings window are shown.
    /// </summary>
    public class PanelWindowVisibility
    {
        public bool SplitByElementsVisible { get; set; }
        public bool SplitByWindowVisible { get; set; }
        public bool SplitByDoorVisible { get; set; }
        public bool SplitByGenericVisible { get; set; }
        public bool SplitBySystemVisible { get; set; }
        public bool WhenSplitIntersectsElementVisible { get; set; }
    }
}
