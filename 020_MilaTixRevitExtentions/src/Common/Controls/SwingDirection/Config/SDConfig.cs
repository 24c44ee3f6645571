namespace MilaTix.Revit.Extentions.Common.Controls.SwingDirection.Config
{
    /// <summary>How the swing direction of doors is written: to which parameter of which category, the marks for left and right, and whether the standard is inversed.</summary>
    public class SDConfig
    {
        public string CategoryName { get; set; }
        public string ParameterName { get; set; }
        public bool InversedSwingDirection { get; set; }
        public string MarkLeft { get; set; }
        public string MarkRight { get; set; }
    }
}
